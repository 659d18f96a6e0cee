/*
 * Gift-holding state: plays the gift animation, attaches a present model and adds a VisitorCapsule
 * to it. A touch opens the capsule for the current user only after the attachment callback has
 * run, and never in friend view.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	public class VisitorHoldCapsule : VisitorState
	{
		private bool isTouchEnable;

		private void OnTouchCapsule()
		{
			if(!isTouchEnable)
			{
				return;
			}

			if (Session.current.isFriendView)
			{
				return;
			}

			Core.SocialOpenCapsuleExtensions.OpenCapsule(Session.current.user, manager.model);
		}

		protected override void EnterImpl ()
		{
			manager.animator.Play("gift");
			manager.isMovable = false;

			string subMeshName = "MapCharacter";
			manager.AddAttachment(subMeshName, "Chara_Mob_P_Present_A_001", Visitor.GiftAttachPath, 
				(GameObject obj) => 
				{
					manager.capsuleObject = obj.AddComponent<VisitorCapsule>();
					isTouchEnable = true;
				}
			);
		}

		protected override void LeaveImpl ()
		{
		}
	}
}
