/*
 * Schedules periodic team progress for the session user, with Take calling ProgressInTeam.
 */
using System;

namespace President.Models.Future
{
    public class ProgressCalculator : Takable<Session>
    {
        private Session m_session;

        public ProgressCalculator(Session session)
        {
            m_session = session;
        }

        protected override void Take(Session context)
        {
            Core.TeamActionExtensions.ProgressInTeam(context.user, context);
        }

        protected override Event GetNextEvent()
        {
            var duration = m_session.areaSetting.progressDuration;
            // A zero progressDuration switches progress off, as does a locked user below.
            if (duration == TimeSpan.Zero)
            {
                return Never;
            }
            if (Core.LockExtensions.IsLocked(m_session.user))
            {
                return Never;
            }

            // The next step falls one duration after the last: lastProgressAt 10:00 and a 30
            // minute duration give 10:30.
            return new Event(m_session.lastProgressAt + duration, m_session);
        }
    }
}
