/*
 * Zooms and pans the grid camera onto the first building accepted by a matcher, using the
 * configured zoom size and durations with easeOutQuart easing. The second instruction moves
 * instead to a grid cell offset from the building's position. When the building is rotated, that
 * offset is measured from the footprint's far edge using its raw shape.
 */
using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tweening;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.ZOOM_BUILDING), Describe("ズームアップ/建物")]
    public class ZoomBuildingInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        [SerializableField("zoomSize")]
        private float m_zoomSize;

        [SerializableField("zoomDuration")]
        private float m_zoomDuration;

        [SerializableField("moveDuration")]
        private float m_moveDuration;

        public override void Execute(TutorialController controller)
        {
            // First throws if no building matches. Zoom and move run with separate durations, so
            // they can finish at different times.
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
            GridCamera.Instance.ZoomTo(m_zoomSize, m_zoomDuration, Methods.easeOutQuart);
            GridCamera.Instance.MoveTo(building, m_moveDuration, Methods.easeOutQuart);
        }
    }

    [SubClass(TutorialInstructionType.ZOOM_BUILDING_DIFF), Describe("ズームアップ/建物基準")]
    public class ZoomBuildingDiffInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        [SerializableField("zoomSize")]
        private float m_zoomSize;

        [SerializableField("zoomDuration")]
        private float m_zoomDuration;

        [SerializableField("moveDuration")]
        private float m_moveDuration;

        [SerializableField("diffX")]
        private float m_diffX;

        [SerializableField("diffY")]
        private float m_diffY;

        public override void Execute(TutorialController controller)
        {
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
            // The raw shape is used only on the rotated branch, to count the offset back from the
            // far edge of the footprint.
            var shape = building.model.GetRawShape();
            var target = building.model.pos;
            // Rotated: x += shape.y - 1 - round(diffY) and y += shape.x - 1 - round(diffX); for
            // example, shape (3,2) with diffX 1 and diffY 0 gives x += 1 and y += 1. Unrotated: x
            // += floor(diffX) and y += floor(diffY), so diffX 1.6 adds 1 here but 2 on the rotated
            // branch.
            if(building.model.rotation)
            {
                target.x += (shape.y-1 - Mathf.Round(m_diffY));
                target.y += (shape.x-1 - Mathf.Round(m_diffX));
            }
            else
            {
                target.x += Mathf.Floor(m_diffX);
                target.y += Mathf.Floor(m_diffY);
            }
            GridCamera.Instance.ZoomTo(m_zoomSize, m_zoomDuration, Methods.easeOutQuart);
            // The camera moves to the computed grid cell, not to the building object, so the
            // offset decides where the view ends.
            GridCamera.Instance.MoveToGrid(target, m_moveDuration, Methods.easeOutQuart);
        }
    }
}
