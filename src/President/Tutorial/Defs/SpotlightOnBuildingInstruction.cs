/*
 * Spotlights the first building accepted by a configured matcher. Execute zooms the grid camera to
 * 240, runs the base spotlight setup and, unless dontMoveCamera is set, pans to the building over
 * 0.3 s. GetPosition finds the building again and converts its grid position into UI-camera world
 * space.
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
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_BUILDING), Describe("スポットライト/建物")]
    public class SpotlightOnBuildingInstruction : SpotlightInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        [SerializableField("dontMoveCamera"), Optional]
        private bool m_dontMoveCamera;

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
            // First throws if no building matches, and the throw comes before any zoom or
            // spotlight work.
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
            GridCamera.Instance.ZoomTo(240, 0.5f);
            base.Execute(controller);
            // With dontMoveCamera set, the zoom still happens and only the pan is skipped.
            if(!m_dontMoveCamera)
            {
                GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
            }
        }

        public override Vector2 GetPosition()
        {
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
            var target = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(building.pos));
            var worldtarget = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(target);
            return worldtarget;
        }
    }
}
