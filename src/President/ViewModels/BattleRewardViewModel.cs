/*
 * Turns one rank's reward entries into display data. BattleRewardEachRankViewModel pulls out the
 * coin amount as a single number and wraps every other kind of reward in a BattleRewardViewModel,
 * which gives its icon and formatted amount. Every amount is computed for the supplied user.
 */
using System.Collections.Generic;
using System.Linq;

using President.Models;

namespace President.ViewModels
{
    public class BattleRewardEachRankViewModel : ViewModel
    {
        IEnumerable<BattleRewardModel> m_rewards;
        UserModel m_user;

        public BattleRewardEachRankViewModel(IEnumerable<BattleRewardModel> rewards, UserModel user)
        {
            m_rewards = rewards;
            m_user = user;
        }

        public int coin
        {
            get
            {
                // The as cast gives null for any reward that is not a CoinReward. The first
                // remaining coin reward is used, and the result is 0 if ElementAtOrDefault yields
                // null.
                var coinReward = m_rewards.Select((r) => r.reward as CoinReward).NotNull().ElementAtOrDefault(0);
                return coinReward != null ? coinReward.GetAmount(m_user) : 0;
            }
        }

        public IEnumerable<BattleRewardViewModel> rewardItems
        {
            get
            {
                // Coin and battle point rewards are left out here, so this list holds only the
                // other item rewards.
                return m_rewards.Where(r => !((r.reward is CoinReward) || r.reward is BattlePointReward)).Select(r => new BattleRewardViewModel(r.reward, m_user));
            }
        }
    }

    public class BattleRewardViewModel : BasicViewModel
    {
        private Reward m_reward;
        private UserModel m_user;

        public BattleRewardViewModel(Reward reward, UserModel user)
        {
            m_reward = reward;
            m_user = user;
        }

        public SpriteRepresentation icon { get { return m_reward.GetIcon(); } }
        /// <summary>
        /// The "N0" format adds group separators and drops decimals, so 12345 shows as "12,345"
        /// under a culture that uses commas.
        /// </summary>
        public string num { get { return m_reward.GetAmount(m_user).ToString("N0"); } }
    }
}
