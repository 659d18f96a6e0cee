/*
 * Handles a traveller mob's balloon. Entering locks grid input and UI visibility and switches
 * layers into message mode before the base class subscribes to mob events; leaving restores them
 * in reverse order and then unsubscribes. Closing the balloon returns to in-game, a travel event
 * visits the mission's user, and other events go to the base handler.
 */
using UnityEngine;
using President.Models;
using President.Grid;
using Core;

namespace President.App.MainStates
{
    public class TravelMobMessageState : MobMessageState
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
        }

        protected override void OnMobEvent(MobController.MobEvent e)
        {
            if (e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
            {
                Enter<InGameState>();
            }
            else if (e.type == MobController.MobEvent.Type.TRAVEL)
            {
                // Only a DummyMissionModel mission can travel; for any other mission the travel
                // event does nothing and the state stays.
                var mission = m_mission as DummyMissionModel;
                if (mission != null)
                {
                    // When the running version is not compatible with the mission's version the
                    // update-required panel opens; its callback is empty, so the state does not
                    // change.
                    if (!VersionContext.IsCompatibleWith(mission.missionCompatibleVersion))
                    {
                         // 機能制限
                        ShowUpdateRequiredPanel(() =>
                        {
                        });
                    }
                    else
                    {
                        var user = mission.GetVisitUser(); // 訪問するユーザ

                        // Otherwise the state moves to visiting the user the mission names.
                        Enter<VisitFriendConnectionState>(s =>
                        {
                            s.SetUserModel(user, false, false);
                        });
                    }   
                }
            }
            else
            {
                base.OnMobEvent(e);
            }
        }
    }
}
