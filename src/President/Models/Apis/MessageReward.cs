/*
 * Reward-claim request for one mob message id, which is set through a public field before sending.
 */
using UnityEngine;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis 
{
	[EntryPoint("/mob/message-reward")]
	public class MessageReward : Api<RewardWithEventModel>
	{
		[PostParam("mobMessageId")]
		public int mobMessageId;
	}
}
