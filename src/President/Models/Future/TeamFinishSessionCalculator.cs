/*
 * Decides when the session ends, either immediately or at areaSetting.endAt.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Future
{
    public class TeamFinishSessionCalculator : Takable<Session>
    {
        private Session m_session;

        public TeamFinishSessionCalculator(Session session)
        {
            m_session = session;
        }

        protected override void Take(Session context)
        {
            if (m_session.alreadyFinished)
            {
                context.Finish(false);
            }
            else
            {
                Core.TeamActionExtensions.FinishInTeam(context.user, context);
            }
        }

        protected override Event GetNextEvent()
        {
            if (m_session.isFinished)
            {
                return Never;
            }

            // A session marked alreadyFinished but not yet finished is closed at once, with Take
            // calling Finish(false).
            if (m_session.alreadyFinished)
            {
                return new Event(TimeProvider.time, m_session);
            }

            // Collects the team ids of all head buildings' owners; heads of teams 2, 2 and 2 give
            // a set of one id, so the session finishes now through FinishInTeam, while two or more
            // teams, or no heads at all, wait for endAt.
            var teamIds = new HashSet<int>(m_session.buildings.heads.GetAll().Select(x => x.user.GetTeamId()));
            // While the user is locked nothing is scheduled.
            if (Core.LockExtensions.IsLocked(m_session.user))
            {
                return Never;
            }

            if (teamIds.Count == 1)
            {
                return new Event(TimeProvider.time, m_session);
            }
            return new Event(m_session.areaSetting.endAt, m_session);
        }
    }
}
