using UnityEngine;
using President.Grid;
using President.Views;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Spotlights a fixed grid position; like SpotlightOnBuildingInstruction it maps grid to
    /// world, to screen through the grid camera, then back to world through the UI camera, so the
    /// hole follows the camera.
    /// </summary>
    public class SpotlightOnGridPositionInstruction : SpotlightInstruction
    {
        [SerializableField("x")]
        private float m_x;

        [SerializableField("y")]
        private float m_y;

        public override Vector2 GetPosition()
        {
            var target = GridCamera.Instance.WorldToScreen(GridFacade.GridToWorld(new Vector2(m_x, m_y)));
            return UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(target);
        }
    }
}
