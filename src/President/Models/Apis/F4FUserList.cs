/*
 * Fetches one page of the mutual-follow list, chosen by offset and limit set through the
 * properties; the reply is read as UserMinListModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-friends/f4f-list" )]
	/// <summary>
	/// 相互フォローリスト取得リクエスト
	/// </summary>
	public class F4FUserList : Networking.Api<UserMinListModel>
	{
		#region member
		/// <summary>
		/// オフセット
		/// </summary>
		[Networking.PostParam( "offset" )]
		protected int m_offset;
		/// <summary>
		/// アイテム取得数
		/// </summary>
		[Networking.PostParam( "limit" )]
		protected int m_limit;
		#endregion	// member

		#region constructor

		/// <summary>
		/// offset and limit stay at 0 until they are set through the properties.
		/// </summary>
		public F4FUserList()
		{
		}
		#endregion	// constructor

		#region properties
		/// <summary>
		/// オフセット
		/// </summary>
		public int offset
		{
			get { return m_offset; }
			set { m_offset = value; }
		}
		/// <summary>
		/// アイテム取得数
		/// </summary>
		public int limit
		{
			get { return m_limit; }
			set { m_limit = value; }
		}
		#endregion	// properties
	}
}
