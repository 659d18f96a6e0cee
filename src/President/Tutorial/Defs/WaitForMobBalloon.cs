/*
 * Tutorial wait steps driven by mob controller events. The first moves and zooms the grid camera
 * onto the mob of its definition, then waits until that mob is tapped or opens its balloon, and
 * follows the mob with the camera once the first move has had its full duration. The second waits
 * until that mob's balloon closes. Both subscribe a handler that only raises a local flag, and
 * both check that flag once per frame.
 */
using UnityEngine;
using System;
using System.Collections;
using President.Grid;
using President.Models;
using President.Tweening;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// モブのタップを待つ（その間モブにズーム）
    /// </summary>
    [SubClass(TutorialInstructionType.WAIT_FOR_OPEN_MOB_BALLOON)]
    [DescribeAttribute("待機/モブのタップを待つ（その間モブにズーム）")]
    public class WaitForMobBalloon : MobInstruction
    {
        /// <summary>
        /// Added to the mob's x position when the camera is centred; m_y does the same for y.
        /// </summary>
        [SerializableField("offsetX")]
        int m_x;
        [SerializableField("offsetY")]
        int m_y;
        [SerializableField("duration")]
        float m_duration = 1f;
        [SerializableField("zoom")]
        float m_zoom = 200f;

        public WaitForMobBalloon()
        {
        }

        public override IEnumerator Wait()
        {
            // Without a live mob of this definition the wait ends at once and the camera is not
            // moved.
            if (mob == null) {
                yield break;
            }

            var pos = mob.transform.position;
            var camera = SingletonBehaviour<GridCamera>.Instance;
            camera.MoveTo(new Vector2 (pos.x + m_x, pos.y + m_y), m_duration, Methods.easeInOutQuad);
            camera.ZoomTo(m_zoom, m_duration);

            var executed = false;
            // Wait for tap.
            Action<MobController.MobEvent> handler = (e) => {
                if (e.mob.def == def) {
                    if (e.type == MobController.MobEvent.Type.TAP || e.type == MobController.MobEvent.Type.OPEN_BALLOON) {
                        executed = true;
                    }
                }
            };
            Singleton<MobController>.Current.OnEvent += handler;

            var start = Time.time;
            // While the camera move runs, only the flag is checked each frame, so the camera tween
            // is not disturbed.
            while (Time.time - start < m_duration) {
                if (executed) {
                    yield break;
                }
                yield return 0;
            }
            // After the move, the mob is looked up again each frame and the camera is re-centred
            // on its current position plus the offset. This continues until the tap or balloon
            // event arrives; if the mob is gone, the camera is left where it is.
            while (!executed) {
                if (mob != null) {
                    pos = mob.transform.position;
                    camera.MoveTo(new Vector2 (pos.x + m_x, pos.y + m_y));
                }
                yield return 0;
            }
            // Reached once the event has been seen after the initial move, at which point the
            // handler is removed.
            Singleton<MobController>.Current.OnEvent -= handler;
        }
    } //WaitForMobBalloon

    [SubClass(TutorialInstructionType.WAIT_FOR_CLOSE_MOB_BALLOON)]
    [DescribeAttribute("待機/モブのバルーンが閉じるのを待つ")]
    public class WaitForCloseMobBalloon : MobInstruction
    {
        public WaitForCloseMobBalloon()
        {
        }

        public override IEnumerator Wait()
        {
            // This wait does not check for a mob first. It ends only when a close-balloon event
            // arrives for a mob with this definition.
            var executed = false;
            Action<MobController.MobEvent> handler = (e) => {
                if (e.mob.def == def) {
                    if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON) {
                        executed = true;
                    }
                }
            };
            Singleton<MobController>.Current.OnEvent += handler;

            while (!executed) {
                yield return 0;
            }
            Singleton<MobController>.Current.OnEvent -= handler;
        }
    }
}
