/*
 * Spotlights a mob chosen by its MobDef. Execute caches the first mob in MobController whose def
 * matches, zooms the grid camera to 150 over 0.5 and then runs the base spotlight setup.
 * GetPosition converts the cached mob's world position to the screen through the grid camera and
 * then into UI-camera world space, so it depends on Execute having run first.
 */
using UnityEngine;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// モブのハイライト
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_MOB)]
    [Describe("スポットライト/モブ")]
    public class SpotlightOnMobInstruction : SpotlightInstruction
    {
        [SerializableField("mobId")]
        Def<MobDef>.Ref m_mob;

        public MobDef mobdef { get { return m_mob.Value; } }

        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }

        /// <summary>
        /// Set only by Execute; stays null when no mob has the configured def.
        /// </summary>
        Mob mob;

        public override void Execute(TutorialController controller)
        {
            mob = Singleton<MobController>.Current.mobs.FirstOrDefault(x => x.def == mobdef);
            SingletonBehaviour<GridCamera>.Instance.ZoomTo(150, 0.5f); //モッブから離れている場合、ここに引数を設定する
            base.Execute(controller);
        }

        public override Vector2 GetPosition()
        {
            if (mob != null)
            {
                // 画面上の座標を取得
                var screenPos = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(mob.transform.position);
                // 座標変換
                var worldPos = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
                return worldPos;
            }
            // Fallback when no matching mob was found: the spotlight is placed at the origin.
            return Vector2.zero;
        }
    }
}
