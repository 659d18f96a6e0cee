/*
 * Multi-play variant that posts the same mobMessageId key to the mob-multi endpoint and expects a
 * RewardWithEventModel.
 */
using UnityEngine;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis 
{
	[EntryPoint("/mob-multi/message-reward")]
	public class MessageRewardMulti : Api<RewardWithEventModel>
	{
		[PostParam("mobMessageId")]
		public int mobMessageId;
	}
}
