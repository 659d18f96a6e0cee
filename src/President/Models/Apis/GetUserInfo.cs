/*
 * Posts a list of user ids and expects a UserMinListModel; the constructor replaces the initial
 * empty list with the caller's list, including null.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis
{	
	[EntryPoint("/user-friends/status-list")]
	public class GetUserInfo : Api<UserMinListModel>
	{
		[PostParam("userIds")]
		private List<int> m_userIds = new List<int>();

		public GetUserInfo(List<int> userIds) 
		{
			m_userIds = userIds;
		}
	}
}
