/*
 * Speeds up fishing by spending tickets: the building ID, the fishing ID and the ticket list are
 * posted, and the reply is read as FishingResponseModel.
 */
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 早める
	/// </summary>
	[Networking.EntryPoint( "/fishing/boost-with-ticket" )]
	public class FishingFaster : Networking.Api<FishingResponseModel>
	{
		#region member
		/// <summary>
		/// 建設ID
		/// </summary>
		[Networking.PostParam( "buildingId" )]
		protected XorInt m_buidlingId;
		/// <summary>
		/// 魚ID
		/// </summary>
		[Networking.PostParam( "fishingId" )]
		protected XorInt m_fishId;
		/// <summary>
		/// 使用するチケット
		/// </summary>
		[Networking.PostParam("items")]
		protected List<ItemModel> m_tickets;
		#endregion	// member
		
		#region constructor
		/// <summary>
		/// The tickets list is stored as passed in, so later changes to it before sending affect
		/// what is posted.
		/// </summary>
		public FishingFaster(FishingModel model, List<ItemModel> tickets)
		{
			this.m_buidlingId = model.building.id;
			this.m_tickets = tickets;
			this.m_fishId = model.fishing.id;
		}
		#endregion	// constructor
	}
}
