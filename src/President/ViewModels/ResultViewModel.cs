/*
 * Backs a post-match result screen that extends the ranking view with a rank and a list of mission
 * rewards. The coin and battle-point rewards are exposed as their own properties, and rewards
 * yields the remaining entries. A reward mode flag can be flipped, and flipping it asks the view
 * to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.ViewModels
{
	public class ResultViewModel : RankingViewModel
	{
        /// <summary>
        /// Starts empty in the constructor; the two lookup properties and rewards all read from
        /// this list.
        /// </summary>
        private List<MissionRewardViewModel> m_rewards;

        public Command OnOk = new Command(() => { });

		public ResultViewModel( IEnumerable<RankedUserModel> ranks )
			: base( ranks, false, true )
		{
            // The rank starts at 1 and has only a private setter.
            rank = 1;
            m_rewards = new List<MissionRewardViewModel>();
		}

		public bool rewardMode { get; private set; }
		public int rank { get; private set; }

        /// <summary>
        /// Returns the first CoinReward entry, or a new placeholder wrapping an empty CoinReward
        /// when the list has none, so the view never receives null.
        /// </summary>
        public MissionRewardViewModel coinReward
        {
            get
            {
                if (m_rewards.FirstOrDefault(x => x.reward is CoinReward) == null)
                {
                    return new MissionRewardViewModel(new CoinReward());
                }
                return m_rewards.FirstOrDefault(x => x.reward is CoinReward);
            }
        }

        public MissionRewardViewModel battlePointReward
        {
            get 
            {
                if (m_rewards.FirstOrDefault(x => x.reward is BattlePointReward) == null)
                {
                    return new MissionRewardViewModel(new BattlePointReward());
                }
                return m_rewards.FirstOrDefault(x => x.reward is BattlePointReward);
            }
        }

        public IEnumerable<MissionRewardViewModel> rewards
        {
            get
            {
                // Filters out whatever battlePointReward and coinReward return, so the two rewards
                // shown separately are not listed twice.
                return m_rewards.Except(battlePointReward).Except(coinReward);
            }
        }

        private void ToggleRewardMode()
        {
            rewardMode = !rewardMode;
            // Flipping the flag alone changes nothing on screen; SetDirty makes the view redraw.
            SetDirty();
        }
	}
}
