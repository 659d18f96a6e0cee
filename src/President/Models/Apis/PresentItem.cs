/*
 * Request naming a target user and an item, each set through a property after construction and
 * posted as userId and itemId, with a UserRelationshipModel response.
 */
using System;
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/user-friends/send-item")]
	[Obsolete]
	public class PresentItem : Api<UserRelationshipModel>
	{
		[PostParam("userId")]
		protected int m_targetUserId;
		public int targetUserId 
		{
			get 
			{
				return m_targetUserId;
			}
			set 
			{
				m_targetUserId = value;
			}
		}
		
		[PostParam("itemId")]
		protected int m_itemId;
		public int itemId 
		{
			get 
			{
				return m_itemId;
			}
			set 
			{
				m_itemId = value;
			}
		}
	}
}
