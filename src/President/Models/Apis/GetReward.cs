/*
 * Claims the reward for a capture achievement by posting its target ID; the reply is read as
 * PictureBookItemListModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/capture-achievement/reward" )]
	/// <summary>
	/// 実績報酬獲得リクエスト
	/// </summary>
	public class GetReward : Networking.Api<PictureBookItemListModel>
	{
		#region member
		/// <summary>
		/// 実績ID
		/// </summary>
		[Networking.PostParam( "captureTargetId" )]
		protected int m_captureTargetId;
		#endregion	// member
		#region constructor

		public GetReward(int captureTargetId)
		{
			m_captureTargetId = captureTargetId;
		}
		#endregion	// constructor
		#region properties
		/// <summary>
		/// Read-only, so the ID is fixed once the request is built.
		/// </summary>
		public int captureTargetId
		{
			get { return m_captureTargetId; }
		}
		#endregion	// properties
	}
}
