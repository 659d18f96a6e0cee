/*
 * Capsule-opening state. StartOpen stores who opened the capsule, whose visitor it belongs to and
 * the reward, then runs OpenEvent. OpenEvent plays the capsule's open coroutine when a capsule
 * exists. If the current user is the opener or the visitor, it builds a message naming the other
 * party and the reward. Finally it clears the capsule and enters idle, waiting for the dialog to
 * close when a message is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Networking;

namespace President.Grid
{
	public class VisitorOpenCapsule : VisitorState
	{
		private int openerId;
		private int visitorId;
		private Reward m_reward;

		public VisitorOpenCapsule()
		{
			// Both ids stay at -1 until StartOpen supplies real ones.
			openerId = visitorId = -1;
		}

		public void StartOpen(int openerId, int visitorId, Reward reward)
		{
			this.openerId = openerId;
			this.visitorId = visitorId;
			m_reward = reward;

			StartCoroutine("OpenEvent");
		}

		protected override void EnterImpl ()
		{
			manager.isMovable = false;
		}

		private IEnumerator OpenEvent()
		{
			string messageFormat;
			
			if (manager.capsuleObject != null)
			{
                // Started on the manager, so this coroutine belongs to the visitor object rather
                // than to this state component.
                yield return manager.StartCoroutine(manager.capsuleObject.Open(m_reward));
            }

            messageFormat = string.Empty;
            // If the user is both opener and visitor, this branch wins and shows the by-myself
            // message.
            if (openerId == Session.current.user.id)
            {
                string visitorName = SingletonBehaviour<FriendSocialManager>.Instance.GetVisitor(visitorId).model.name;
                messageFormat = string.Format(GameString.GetString(Message.Common_msg.VISITOR_CAPSULE_OPEN_BY_MYSELF), visitorName, m_reward.GetRewardName());
            }
            else if (visitorId == Session.current.user.id)
            {
                string ownerName = SingletonBehaviour<GridFacade>.Instance.currentUser.name;
                messageFormat = string.Format(GameString.GetString(Message.Common_msg.VISITOR_CAPSULE_OPEN_BY_OTHER), ownerName, m_reward.GetRewardName());
            }

            // An empty message means the user is neither party, so the state moves on without a
            // dialog.
            if (string.IsNullOrEmpty(messageFormat))
            {
                manager.ClearCapsule();
                Core.StateMachineExtensions.State<Visitor>(manager).Enter<VisitorIdle>();
            }
            else
            {
                GameUI.Instance.ShowAlertDialog(
                    messageFormat,
                    () =>
                    {
                        manager.ClearCapsule();
                        Core.StateMachineExtensions.State<Visitor>(manager).Enter<VisitorIdle>();
                    });
            }
		}

		protected override void LeaveImpl ()
		{
		}
	}
}
