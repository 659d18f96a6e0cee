/*
 * Posts a single present ID to the accept endpoint and reads the reply as AcceptModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// プレゼントを受け取る
	/// </summary>
	[Networking.EntryPoint( "/user-present/accept" )]
	public class AcceptPresent : Networking.Api<AcceptModel>
	{
		#region member
		/// <summary>
		/// 受け取るプレゼントのID
		/// </summary>
		[Networking.PostParam( "userPresentId" )]
		protected int m_userPresentId;
		#endregion	// member

		#region constructor

		/// <summary>
		/// The ID is sent under the userPresentId post parameter.
		/// </summary>
		public AcceptPresent(int userPresentId)
		{
			m_userPresentId = userPresentId;
		}
		#endregion	// constructor
	}
}
