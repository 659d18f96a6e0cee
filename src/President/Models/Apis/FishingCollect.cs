/*
 * Finishes fishing and collects the reward, posting the building and fishing IDs; the reply is
 * read as FishingRewardResponseModel.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 釣りを完了させて報酬を受け取るリクエスト
	/// </summary>
	[Networking.EntryPoint( "/fishing/complete" )]
	public class FishingCollect : Networking.Api<FishingRewardResponseModel>
	{
		#region member
		/// <summary>
		/// 建物ID
		/// </summary>
		[Networking.PostParam( "buildingId" )]
		protected XorInt m_buidlingId;
		/// <summary>
		/// 魚ID
		/// </summary>
		[Networking.PostParam( "fishingId" )]
		protected XorInt m_fishId;
		#endregion	// member
		#region constructor
		/// <summary>
		/// Both IDs are read from the model's building and fishing definitions.
		/// </summary>
		public FishingCollect(FishingModel model)
		{
			this.m_buidlingId = model.building.id;
			this.m_fishId = model.fishing.id;
		}
		#endregion	// constructor
	}
}
