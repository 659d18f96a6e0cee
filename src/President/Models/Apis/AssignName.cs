/*
 * Posts a new name to the rename endpoint. The nested Response class declares no members, so
 * nothing is taken from the reply body.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/users/rename" )]
	/// <summary>
	/// 名前申請の送信
	/// </summary>
	public class AssignName : Networking.Api<AssignName.Response>
	{
		#region member

		/// <summary>
		/// 名前
		/// </summary>
		[Networking.PostParam( "name" )]
		protected string m_name;
		#endregion	// member

		#region constructor

		/// <summary>
		/// The name is sent unchanged under the name post parameter.
		/// </summary>
		public AssignName(string name)
		{
			this.m_name = name;
		}
		#endregion	// constructor

		#region classes
		/// <summary>
		/// レスポンス
		/// </summary>
		public class Response
		{
		}
		#endregion	// classes
	}
}
