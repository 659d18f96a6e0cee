/*
 * Friend-connection state aimed at the player's own city. It reports the session user's id and
 * area and never targets a rival city. On a failed connection it leaves social mode; otherwise it
 * records the visitors and pushes a social action executor. It enters InGameState in both cases.
 */
using UnityEngine;

using President.Models;

namespace President.App.MainStates
{
    public class GreetFriendConnectionState : FriendConnectingState
    {
        public GreetFriendConnectionState()
            : base()
        {
        }

        protected override int GetVisitCittyUserId()
        {
            return Session.current.self.id;
        }

        protected override bool IsConnectRivalCity()
        {
            return false;
        }

        protected override int GetVisitCittyAreaId()
        {
            return Session.current.self.areaId;
        }

        protected override void Forward(bool ready, Error error)
        {
            if (!ready)
            {
                Session.current.DisconnectFriendSocialMode();
                Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
                return;
            }
            Session.current.UpdateVisitorStatus(m_visitors);
            // The executor is pushed before InGameState is entered.
            Session.current.Push(new Networking.SocialActionExecutor(Session.current));
            Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
        }
    }
}
