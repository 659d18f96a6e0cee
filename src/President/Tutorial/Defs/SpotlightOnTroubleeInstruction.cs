/*
 * Spotlights the first building whose current happening has the configured type. Execute zooms to
 * 240, runs the base spotlight setup and pans to the building unless dontMoveCamera is set.
 * GetPosition repeats the lookup and maps the building into UI-camera world space.
 */
using UnityEngine;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tweening;
using President.Views;
using HappeningType = President.Models.Defs.HappeningType;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_TROUBLEE), Describe("スポットライト/ハプニング")]
    public class SpotlightOnTroubleeInstruction : SpotlightInstruction
    {
        [SerializableField("happning")]
        private HappeningType type;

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
            // Buildings without a happening are filtered out first, so the type comparison never
            // reads a null happening. First then throws when no building has a happening of this
            // type, before any zoom.
            var building = GridFacade.Instance.buildings.Where(x => x.buildingModel.happening != null).First(x => x.buildingModel.happening.type == type);
            GridCamera.Instance.ZoomTo(240, 0.5f);
            base.Execute(controller);
            if (!m_dontMoveCamera)
            {
                GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
            }
        }

        public override Vector2 GetPosition()
        {
            // The building is looked up fresh on each call. Once no building has this happening
            // type, First throws here.
            var building = GridFacade.Instance.buildings.Where(x => x.buildingModel.happening != null).First(x => x.buildingModel.happening.type == type);
            var target = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(building.pos));
            var worldtarget = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(target);
            return worldtarget;
        }
    }
}
