/*
 * Ends the planning phase of a session. While the session is preparing, the event falls at
 * areaSetting.startAt plus planningTime, and Take calls FinishPreparing.
 */
using System;

namespace President.Models.Future
{
    public class PrepareCalculator : Takable<Session>
    {
        private Session m_session;

        public PrepareCalculator(Session session)
        {
            m_session = session;
            // Duration is static, so every instance reads the planning time of the most recently
            // constructed calculator.
            Duration = session.areaSetting.planningTime;
        }

        public static TimeSpan Duration { get; private set; }

        protected override void Take(Session session)
        {
            session.FinishPreparing();
        }

        protected override Event GetNextEvent()
        {
            if (m_session.isPreparing)
            {
                // Fires only after startAt + Duration has strictly passed. Before that it schedules
                // an event at startAt + Duration.
                if (TimeProvider.time > m_session.areaSetting.startAt + Duration)
                {
                    return new Event(TimeProvider.time, m_session);
                }
                // With startAt 12:00 and a 5 minute planning time this schedules 12:05; at exactly
                // 12:05 the same time is returned.
                return new Event(m_session.areaSetting.startAt + Duration, m_session);
            }
            return Never;
        }
    }
}
