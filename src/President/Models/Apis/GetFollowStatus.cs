/*
 * Asks for the follow status of one visitor, posted as visitorUserId; the reply is read as
 * CheckFollowModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// フォロー状態取得リクエスト
	/// </summary>
	[Networking.EntryPoint( "/user-friends/follow-status" )]
	public class GetFollowStatus : Networking.Api<CheckFollowModel>
	{
		#region member
		/// <summary>
		/// ユーザーのid
		/// </summary>
		[Networking.PostParam( "visitorUserId" )]
		protected XorInt m_visitorId;
		#endregion	// member
		#region constructor

		public GetFollowStatus()
		{
		}
		#endregion	// constructor
		#region properties
		/// <summary>
		/// Exposes the XorInt field as int, with conversion in both directions, so callers set the
		/// ID here before sending.
		/// </summary>
		public int visitorId
		{
			get { return m_visitorId; }
			set { m_visitorId = value; }
		}
		#endregion	// properties

	}
}
