/*
 * Fires each chance event of the session once, at its startAt, by emitting its instructions on the
 * session's own user. Fired events are remembered in m_used so they are never picked again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Future
{
    public class ChanceEventCalculator : Takable<ChanceEvent>
    {
        private Session m_session;

        public ChanceEventCalculator(Session session)
        {
            m_session = session;
        }

        private HashSet<ChanceEvent> m_used = new HashSet<ChanceEvent>();

        protected override void Take(ChanceEvent evt)
        {
            m_used.Add(evt);
            m_session.self.Emit(UserModel.EventType.INSTRUCTIONS, evt.instructions);
        }

        protected override Event GetNextEvent()
        {
            var now = TimeProvider.time;
            var events = m_session.chanceEvents
                .Where(x => x.instructions != null)
                .Where(x => !m_used.Contains(x))
                .Where(x => (x.startAt + TimeSpan.FromSeconds(10)) > now);

            var computed = events.MinOrDefault(x => x.startAt);

            if (computed == null)
            {
                return Never;
            }

            return new Event(computed.startAt, computed);
        }
    }
}
