/*
 * Holds the list of rewards deserialized from the "reward" key and hands out that same list.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class RewardResponseModel
	{
		[SerializableField("reward")]
		protected List<Reward> m_rewards;

		public RewardResponseModel()
		{
		}

		public List<Reward> rewards
		{
			get
			{
				return this.m_rewards;
			}
		}
	}
}
