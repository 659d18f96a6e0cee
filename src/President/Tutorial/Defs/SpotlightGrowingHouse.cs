/*
 * Spotlights the first building on the grid that satisfies any of up to four optional building
 * matchers. Execute walks the grid's buildings in order and, on the first hit, runs the base
 * spotlight setup, zooms to 240 and pans the camera there. GetPosition repeats the same scan and
 * turns that building's grid position into UI-camera world space, so both pick the same building
 * while the grid is unchanged.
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
    [SubClass(TutorialInstructionType.SPOTLIGHT_GROWING_HOUSE), Describe("スポットライト/成長住宅")]
    public class SpotlightGrowingHouse : SpotlightInstruction
    {
        /// <summary>
        /// The four optional slots are gathered into one array in both methods. A building
        /// qualifies if any slot that is set matches it.
        /// </summary>
        [SerializableField("matcher1"), Optional]
        private BuildingMatcher m_matcher1;

        [SerializableField("matcher2"), Optional]
        private BuildingMatcher m_matcher2;

        [SerializableField("matcher3"), Optional]
        private BuildingMatcher m_matcher3;

        [SerializableField("matcher4"), Optional]
        private BuildingMatcher m_matcher4;

        [SerializableField("dontMoveCamera"), Optional]
        private bool m_dontMoveCamera;

        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200,200);
        }

        public override void Execute(TutorialController controller)
        {
            var matchers =new[] {m_matcher1, m_matcher2, m_matcher3, m_matcher4};
            foreach (var building in GridFacade.Instance.buildings)
            {
                // The null check skips unset slots. If no building matches, the loop ends without
                // calling base.Execute, so nothing is spotlighted and the camera stays put.
                if(matchers.Any(x => x != null && x.Match(building.buildingModel)))
                {
                    base.Execute(controller);
                    GridCamera.Instance.ZoomTo(240, 0.5f);
                    GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
                    return;
                }
            }
        }


        public override Vector2 GetPosition()
        {
            var matchers = new[] { m_matcher1, m_matcher2, m_matcher3, m_matcher4 };
            foreach (var building in GridFacade.Instance.buildings)
            {
                if (matchers.Any(x => x != null && x.Match(building.buildingModel)))
                {
                    // The same grid-to-screen-to-UI-world conversion as the other building
                    // spotlights.
                    var target = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(building.pos));
                    var worldtarget = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(target);
                    return worldtarget;
                }
            }

            // When no building matches, the result is the origin rather than invalidPosition.
            return Vector3.zero;
        }
    }
}
