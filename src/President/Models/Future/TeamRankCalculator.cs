/*
 * Re-ranks all teams by current population whenever the next event is recomputed.
 */
using System;

namespace President.Models.Future
{
    public class TeamRankCalculator : PostProcessor
    {
        /// <summary>
        /// The arguments are swapped in the comparison, so teams with more people rank first.
        /// </summary>
        public static readonly Comparison<TeamModel> comparison = (x, y) => TeamModel.GetCurrentPeople(y).CompareTo(TeamModel.GetCurrentPeople(x));

        private Session m_session;

        public TeamRankCalculator(Session session)
        {
            m_session = session;
        }

        protected override void PostProcess()
        {
            Core.RankingExtensions.GetRanked(m_session.allTeams, comparison);
        }
    }
}
