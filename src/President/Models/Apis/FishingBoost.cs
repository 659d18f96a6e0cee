/*
 * Speeds up fishing by paying gold: the building ID, fishing ID and gold amount are posted, and
 * the reply is read as None.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 早める
	/// </summary>
	[Networking.EntryPoint( "/fishing/boost-with-gold" )]
	public class FishingBoost : Networking.Api<None>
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
		/// <summary>
		/// 必要ゴールド
		/// </summary>
		[Networking.PostParam("gold")]
		protected XorInt m_needGold;
		#endregion	// member

		#region constructor
		/// <summary>
		/// The IDs are taken from the model's building and fishing definitions, and each int is
		/// converted into a XorInt as it is stored.
		/// </summary>
		public FishingBoost(FishingModel model, int needGold)
		{
			this.m_buidlingId = model.building.id;
			this.m_needGold = needGold;
			this.m_fishId = model.fishing.id;
		}
		#endregion	// constructor
	}
}
