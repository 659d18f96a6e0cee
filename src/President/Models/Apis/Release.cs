using President.Networking;
using UnityEngine;

namespace President.Models.Apis
{
	/// <summary>
	/// Releases the friend relation with the given user.
	/// </summary>
	[EntryPoint("/user-friends/release")]
	public class Release : Api< FriendUserModel >
	{
		[PostParam("userId")]
		protected int m_userId;

		public int userId { get { return m_userId; } set { m_userId = value; } }
	}
}
