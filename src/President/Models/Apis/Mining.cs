/*
 * Mining posts a building hash, an item id and an owner id. MiningWithGold inherits all three
 * fields and the response type, and differs only by its own EntryPoint path.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/mining")]
	public class Mining : Api<MiningResponseModel>
	{
		[PostParam("buildingHash")]
		protected string m_buildingHash;
		
		[PostParam("itemId")]
		protected XorInt m_itemId;
		
		[PostParam("ownerId")]
		protected XorInt m_ownerId;
		
		public Mining(int itemId, int ownerId, string buildingHash)
		{
			m_buildingHash = buildingHash;
			// Both int arguments convert implicitly into XorInt fields here.
			m_itemId = itemId;
			m_ownerId = ownerId;
		}
	}

	[EntryPoint("/mining/gold")]
	public class MiningWithGold : Mining
	{
		public MiningWithGold(int itemId, int ownerId, string buildingHash) : base(itemId, ownerId, buildingHash)
		{
		}
	}
}
