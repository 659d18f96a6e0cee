/*
 * Closing the balloon moves to MissionAcceptState, which is set up with the stored mission while
 * the mob is removed in the same setup callback; every other event goes to the base handler, which
 * returns to in-game when the mob is destroyed.
 */
using President.Grid;
using President.Models;

namespace President.App.MainStates
{
    public class MissionMobMessageState : MobMessageState
    {
        protected override void OnMobEvent(MobController.MobEvent e)
        {
            if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
            {
                // ミッションへ移行
                Enter<MissionAcceptState>(x =>
                {
                    x.Setup(m_mission);
                    Singleton<MobController>.Instance.RemoveMob(m_mob);
                });
            }
            else
            {
                base.OnMobEvent(e);
            }
        }
    }
}
