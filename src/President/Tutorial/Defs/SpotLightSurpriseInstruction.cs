/*
 * Spotlights the gold mine surprise on the grid. Execute zooms the grid camera to 240, runs the
 * base spotlight setup and then, unless dontMoveCamera is set, pans to the mine with easeOutQuad.
 * GetPosition maps the mine's grid point to world space, then to the screen, then into the UI
 * camera's world space.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// ■フォーカスするもの
    /// サプライズ
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_GOLDMINE)]
    [Describe("スポットライト/金脈")]
    public class SpotLightSurpriseInstruction : SpotlightInstruction
    {
        [Optional]
        [SerializableField("dontMoveCamera")]
        private bool m_dontMoveCamera = false;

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
            var mine = GetMinePos();
            SingletonBehaviour<GridCamera>.Instance.ZoomTo(240, 0.5f);
            base.Execute(controller);
            if(!m_dontMoveCamera)
                SingletonBehaviour<GridCamera>.Instance.MoveToGrid(mine, 0.8f, Tweening.Methods.easeOutQuad);
        }

        public override Vector2 GetPosition()
        {
            var mine = GetMinePos();
            
            Vector2 screenPos = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(GridFacade.GridToWorld(mine));
            var worldPos = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
            return worldPos;
        }

        private Vector3 GetMinePos()
        {
            // The as cast gives null for any other surprise type, and the next line then throws a
            // NullReferenceException, so a SurpriseGoldMine must be present.
            var mine = (Session.current.surpriseObject as SurpriseGoldMine);
            var pos_ = mine.GetPosition(Session.current.surprise.position);
            // Shifts the target by 1.5 grid units on x and y. For example, a mine at (10, 4, 0) is
            // targeted at (11.5, 5.5, 0).
            pos_ += new Vector3(1.5f,1.5f,0);
            return pos_;
        }

    }
}
