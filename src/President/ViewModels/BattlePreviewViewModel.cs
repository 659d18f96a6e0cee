/*
 * View model for the tournament preview screen. It reads display fields straight from the
 * tournament model and derives the reward figures for ranks 1 to 4 from the tournament's reward
 * list. Amounts are resolved against the user passed to the constructor, so they can differ per
 * user. OnForward starts as an empty delegate, so invoking it before anything is assigned does
 * nothing.
 */
using System;
using System.Linq;

using President.Models;
using UnityEngine;

namespace President.ViewModels
{
    public class BattlePreviewViewModel : BasicViewModel
    {
        public Command OnForward = () => { };

        private TournamentModel m_model;
        private UserModel m_user;

        public BattlePreviewViewModel(TournamentModel model, UserModel user)
        {
            m_model = model;
            m_user = user;
        }

        public TournamentModel model { get { return m_model; } }
        public UserModel user { get { return m_user; } }

        public string name { get { return m_model.name; } }
        /// <summary>
        /// Hard-wired to false, so the preview never shows the new marker.
        /// </summary>
        public bool isNew { get { return false; } }
        public int people { get { return m_model.maxPlayers; } }
        public string timelimit { get { return LanguageHelper.FormatTimeSpan(m_model.time, 3); } }
        /// <summary>
        /// An end time equal to default(DateTime) means the tournament has no play deadline.
        /// </summary>
        public bool isPlaylimit { get { return m_model.endAt != default(DateTime); } }
        public DateTime playlimit { get { return m_model.endAt; } }
        public int coin { get { return m_model.coin; } }

        public SpriteRepresentation image { get { return SpriteRepresentation.Common(m_model.fileName); } }

        public int coin1st { get { return GetCoinReward(1); } }
        public int coin2nd { get { return GetCoinReward(2); } }
        public int coin3rd { get { return GetCoinReward(3); } }
        public int coin4th { get { return GetCoinReward(4); } }

        public int bp1st { get { return GetBattlePointReward(1); } }
        public int bp2nd { get { return GetBattlePointReward(2); } }
        public int bp3rd { get { return GetBattlePointReward(3); } }
        public int bp4th { get { return GetBattlePointReward(4); } }

        /// <summary>
        /// Takes the reward entries for the given rank and keeps only the first one that is a
        /// CoinReward. If the rank has no coin reward, the result is 0. For example, rank 2 with a
        /// battle point entry and a coin entry yields the coin entry's amount for m_user.
        /// </summary>
        private int GetCoinReward(int rank)
        {
            var reward = model.rewards.Where(m => m.rank == rank).Select(m => m.reward).Where(r => r is CoinReward).FirstOrDefault() as CoinReward;
            if (reward != null)
            {
                return reward.GetAmount(m_user);
            }
            return 0;
        }

        /// <summary>
        /// Works the same way as GetCoinReward, but matches BattlePointReward entries. It also
        /// returns 0 when the rank has none.
        /// </summary>
        private int GetBattlePointReward(int rank)
        {
            var reward = model.rewards.Where(m => m.rank == rank).Select(m => m.reward).Where(r => r is BattlePointReward).FirstOrDefault() as BattlePointReward;
            if (reward != null)
            {
                return reward.GetAmount(m_user);
            }
            return 0;
        }
    }
}
