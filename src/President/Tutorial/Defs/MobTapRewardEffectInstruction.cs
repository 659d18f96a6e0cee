/*
 * Tutorial step that arms a one-time reward effect on the mob of its definition. It subscribes to
 * the mob controller's events, and on the first tap of a matching mob it plays a battle-point star
 * and a coin shot, then removes its own handler.
 */
using System;
using UnityEngine;
using President.Models;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    [DescribeAttribute("モブ/タップされたらBP獲得演出を出すように設定")]
    [SubClass(TutorialInstructionType.MOB_TAP_REWARD_EFFECT)]
    public class MobTapRewardEffectInstruction : MobInstruction
    {
        [SerializableField("count")]
        int m_count;

        public MobTapRewardEffectInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            var user = Session.current.user;
            // The position is captured when Execute runs, so the coin shot starts where the mob
            // stood at that time even if it moves later.
            var pos = mob.transform.position;

            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            Action<MobController.MobEvent> handler = null;
            handler = (e) => {
                if (e.mob.def == def && e.type == MobController.MobEvent.Type.TAP) {
                    Singleton<ExpStarController>.Current.AddBattlePointStar(this.mob.transform, Vector3.zero, 1);
                    Singleton<CollectCoinEffect>.Current.ShotBattlePoint(pos, this.m_count, false);
                    Singleton<MobController>.Current.OnEvent -= handler;
                }
            };
            Singleton<MobController>.Current.OnEvent += handler;
        }
    }
}
