/*
 * Fetches one page of the block list. The page is chosen by offset and limit, which are set
 * through the properties, and the reply is read as UserMinListModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-friends/block-list" )]
	/// <summary>
	/// ブロックリスト取得リクエスト
	/// </summary>
	public class BlockUserList : Networking.Api<UserMinListModel>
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
		public BlockUserList()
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
