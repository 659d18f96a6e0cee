/*
 * Loads a friend's view for the given user and area, reading a FriendLoginModel. Both IDs are set
 * through properties after construction; if left unset, both post 0.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/user-friends/show")]
	public class ShowFriend : Api<FriendLoginModel>
	{
		[PostParam("userId")]
		protected int m_userId;
		
		[PostParam("visitAreaId")]
        protected int m_visitAreaId;

		public int userId {
			get {
				return m_userId;
			}
			set {
				m_userId = value;
			}
		}

		public int visitAreaId {
			get {
				return m_visitAreaId;
			}
			set {
				m_visitAreaId = value;
			}
		}
	}
}
