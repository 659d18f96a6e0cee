/*
 * Spotlights the first building that needs water but has no water supply. Execute zooms the grid
 * camera to 240 and pans to the building over 0.3 s, and GetPosition maps the same building into
 * UI-camera world space.
 */
using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tweening;
using President.Views;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_NEED_WATER), Describe("スポットライト/水力不足")]
    public class FocusNeedWaterBuilding : SpotlightInstruction
    {
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }

        public override void Execute(TutorialController controller)
        {
            // First throws if no building currently lacks water, and the throw happens before
            // base.Execute, so no spotlight or camera move occurs.
            var building = GridFacade.Instance.buildings.First(x => !x.buildingModel.waterSupplied && x.buildingModel.RequireWater());
            base.Execute(controller);
            GridCamera.Instance.ZoomTo(240, 0.5f);
            GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
        }

        public override Vector2 GetPosition()
        {
            var building = GridFacade.Instance.buildings.First(x => !x.buildingModel.waterSupplied && x.buildingModel.RequireWater());
            // The building is looked up again on each call, so the spotlight follows whichever
            // building first matches at that moment.
            var target = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(building.pos));
            var worldtarget = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(target);
            return worldtarget;
        }
    }
}
