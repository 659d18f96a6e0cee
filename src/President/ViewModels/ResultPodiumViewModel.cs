/*
 * Extends the ranking list for a result podium. It is built through the protected ranked-user
 * constructor with hasInfo false, so entries keep the ranks supplied with the users and no
 * building events are watched. Rewards are held in a list; the coin and battle-point rewards are
 * exposed separately and the rest are listed through rewards.
 */
using System.Linq;
using System.Collections.Generic;
using President.Models;

namespace President.ViewModels
{
    public class ResultPodiumViewModel : RankingViewModel
    {
        public Command OnOk = () => { };
        public ResultPodiumViewModel(IEnumerable<RankedUserModel> ranks)
            : base(ranks, false, true)
        {
            rank = 1;
            m_rewards = new List<MissionRewardViewModel>();
        }

        public bool rewardMode { get; private set; }
        public int rank { get; private set; }
        public MissionRewardViewModel coinReward
        {
            get
            {
                // When no coin reward is present, a new empty CoinReward view model is returned
                // instead of null, and a fresh one is created on each read.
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
                // Leaves out the coin and battle-point entries so that they are not listed a
                // second time beside their own properties.
                return m_rewards.Except(battlePointReward).Except(coinReward);
            }
        }

        List<MissionRewardViewModel> m_rewards;
    }
}
