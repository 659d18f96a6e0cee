/*
 * Handles a mob's hunt-help balloon. Entering locks grid input and UI visibility and switches
 * layers into message mode before the base class subscribes to mob events; leaving undoes these in
 * reverse order and then removes the mob. Closing the balloon opens help for the reserved hunt and
 * returns to in-game. Choosing help sends a help request for that hunt, logs an alert at the mob's
 * position, closes the balloon and returns to in-game.
 */
using UnityEngine;
using President.Models;
using President.Grid;
using President.Networking;
using Core;

namespace President.App.MainStates
{
    public class HuntHelpMobMessageState : MobMessageState
    {
        protected override void EnterImpl()
        {
            LockExtensions.Lock(SingletonBehaviour<GridInput>.Instance);
            GameUI.Instance.visibilityLocker.Lock();
            SingletonBehaviour<LayerManager>.Instance.MessageMode();
            base.EnterImpl();
        }

        protected override void LeaveImpl()
        {
            SingletonBehaviour<LayerManager>.Instance.NormalMode();
            GameUI.Instance.visibilityLocker.Unlock();
            LockExtensions.Unlock(SingletonBehaviour<GridInput>.Instance);
            base.LeaveImpl();
            // The mob is removed only after the base class has unsubscribed from mob events.
            Singleton<MobController>.Current.RemoveMob(m_mob);
        }

        protected override void OnMobEvent(MobController.MobEvent e)
        {
            if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
            {
                Session.current.reservedHunt.OpenHelp();
                Enter<InGameState>();
            }
            else if (e.type == MobController.MobEvent.Type.HUNT_HELP)
            {
                HuntSendExtensions.HuntHelpSend(currentUser, Session.current.reservedHunt.id);
                Singleton<AlertLog>.Current.AddMessage(GameString.GetString(Message.Common_msg.HUNT_HELP_MESSAGE), e.mob.transform.position);
                e.mob.mobMessage.OnClose(true);
                Enter<InGameState>();
            }
            else
            {
                base.OnMobEvent(e);
            }
        }
    }
}
