/*
 * Starts fishing by posting the building ID, the fishing ID and the fishing duration; the reply is
 * read as FishingResponseModel.
 */
using System;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 釣りを開始させるリクエスト
	/// </summary>
	[Networking.EntryPoint( "/fishing/start" )]
	public class FishingStart : Networking.Api<FishingResponseModel>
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
		/// 釣り時間
		/// </summary>
		[Networking.PostParam( "fishingTime" )]
		protected TimeSpan m_fishingTime;
		#endregion	// member


		#region constructor
		public FishingStart(FishingModel fish)
		{
			this.m_buidlingId = fish.building.id;
			this.m_fishId = fish.fishing.id;
			// The duration comes from the fishing definition and is posted as a TimeSpan, so the
			// wire format depends on how the serializer handles TimeSpan.
			this.m_fishingTime = fish.fishing.fishingTime;
		}
		#endregion	// constructor
	}
}
