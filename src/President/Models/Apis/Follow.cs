/*
 * Follows the user whose ID is posted and reads the reply as FriendUserModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-friends/follow" )]
	/// <summary>
	/// フォローリクエスト
	/// </summary>
	public class Follow : Networking.Api<FriendUserModel>
	{
		#region member
		/// <summary>
		/// ユーザーのid
		/// </summary>
		[Networking.PostParam( "userId" )]
		protected int m_userId;
		#endregion	// member

		#region constructor

		/// <summary>
		/// The constructor takes no ID, so userId must be set before sending; otherwise 0 is
		/// posted.
		/// </summary>
		public Follow()
		{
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
