/*
 * Re-ranks all users whenever this calculator's next event is recomputed.
 */
using System;

namespace President.Models.Future
{
    public class RankCalculator : PostProcessor
    {
        /// <summary>
        /// Sorts by descending current population: for x = 300 and y = 100 people, y.CompareTo(x)
        /// is negative, so 300 ranks first.
        /// </summary>
        public static readonly Comparison<UserModel> comparison = (x, y) => y.population.currentPeople.CompareTo(x.population.currentPeople);

        private Session m_session;

        public RankCalculator(Session session)
        {
            m_session = session;
        }

        protected override void PostProcess()
        {
            Core.RankingExtensions.GetRanked(m_session.allUsers, comparison);
        }
    }
}
