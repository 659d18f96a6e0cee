/*
 * True only for an item reward whose item reports IsMetalBar; any other reward gives false.
 */
using Message;
using President.Models.Defs;

namespace President.Models
{
	public static class RewardExtensions
	{
		public static bool IsMetalBar(this Reward reward)
		{
			ItemReward itemReward = reward as ItemReward;
			return itemReward != null && itemReward.item.IsMetalBar();
		}
	}
}
