/*
 * Spotlights a building that lacks water or power. Execute finds the first such building, runs the
 * base spotlight setup, then zooms the grid camera to 240 over 0.5 s and pans to the building over
 * 0.3 s. GetPosition searches the building list again on each call and converts that building's
 * grid position into UI-camera world space for the spotlight.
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
    [SubClass(TutorialInstructionType.SPOTLIGHT_LESS_ENERGY), Describe("スポットライト/リソース不足")]
    public class FocusNeedEnergyBuilding : SpotlightInstruction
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
            // Because && binds tighter than ||, the completed and road-connected checks apply only
            // to the water clause. A building that needs electricity and has no power matches
            // whatever its completion or road state.
            var building = GridFacade.Instance.buildings.FirstOrDefault(x =>
                x.buildingModel.completed &&
                x.buildingModel.isConnectedToRoad && !x.buildingModel.waterSupplied && x.buildingModel.RequireWater() ||
                (!x.buildingModel.powerSupplied && x.buildingModel.RequireElectricity()));

            // With no match, the method logs and returns before base.Execute, so no spotlight is
            // set and the camera does not move.
            if (building == null)
            {
                logger.Error("fail FocusNeedEnergyBuilding");
                return;
            }

            base.Execute(controller);
            GridCamera.Instance.ZoomTo(240, 0.5f);
            GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
        }

        public override Vector2 GetPosition()
        {
            // Unlike Execute, this search does not require the building to be completed or
            // road-connected, so the two methods can pick different buildings.
            var building = GridFacade.Instance.buildings.FirstOrDefault(x =>
                !x.buildingModel.waterSupplied && x.buildingModel.RequireWater() ||
                (!x.buildingModel.powerSupplied && x.buildingModel.RequireElectricity()));
            if (building == null)
            {
                logger.Error("fail FocusNeedEnergyBuilding");
                return Vector3.zero;
            }
            // The grid position goes to world space, then through the grid camera to screen space,
            // then back to world space through the UI camera so the spotlight sits over the
            // building. The z part is dropped by the implicit Vector3-to-Vector2 return
            // conversion.
            var target = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(building.pos));
            var worldtarget = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(target);
            return worldtarget;
        }
    }
}
