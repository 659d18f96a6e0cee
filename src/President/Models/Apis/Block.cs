/*
 * Blocks the user whose ID is posted and reads the reply as FriendUserModel. userId can replace
 * the constructor's ID before the request is sent.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-friends/block" )]
	/// <summary>
	/// ブロックリクエスト
	/// </summary>
	public class Block : Networking.Api<FriendUserModel>
	{
		#region member
		/// <summary>
		/// ユーザーのid
		/// </summary>
		[Networking.PostParam( "userId" )]
		protected int m_userId;
		#endregion	// member

		#region constructor

		public Block(int id)
		{
			m_userId = id;
		}

		#endregion	// constructor

		#region properties
		/// <summary>
		/// ユーザーのid
		/// </summary>
		public int userId
		{
			get { return m_userId; }
			set { m_userId = value; }
		}
		#endregion	// properties

	}
}
