/*
 * Sending side of a help boost, naming a building and its owner. It acts only when replayed in the
 * local user's own city for a context this action may not manage. In that case it runs a
 * HelpRecvAction on that building through the session user, with the context as visitor.
 */
using System;

using UnityEngine;
using Core;

namespace President.Models
{
	[Version(105)]
	[FriendSocialActionAttibute]
	[NotNeedSenderObject]
	[PresidentActionAttribute(ActionType.Social_sendBoost)]
	public class HelpSendAction : PresidentAction
	{
		[SerializableField("hash")]
		protected CollectionManager<BuildingModel>.Ref m_building;
		[SerializableField("ownerUserId")]
		protected Users.Ref m_owner;
		
		public HelpSendAction() : base() { }
		public HelpSendAction(BuildingModel building, UserModel owner) : base()
		{
			m_building = ModelReferences.Reference<BuildingModel>(building);
			m_owner = (Users.Ref)owner;
		}

		public override bool ExecuteImpl(UserModel context)
		{
			var building = m_building.GetValue(this.currentSession.buildings);
			if (IsManageable(context))
			{
			}
			else if (this.currentSession.isMyCity)
			{
				// 自分の街で、相手の建物の場合。
				SocialActionExtensions.HelpRecv(currentSession.user, building, context);
			}
			return true;
		}
	}
}
