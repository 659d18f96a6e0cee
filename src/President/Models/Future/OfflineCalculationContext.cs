/*
 * Replays the session's timeline over an offline gap by driving a manual clock. Construction
 * installs a ManualTimeProvider starting at from as the default provider, and Dispose, reachable
 * through IDisposable as in a using block, removes it. Forwarding jumps the clock to each due
 * event and ticks the session until no event is left at or before to.
 */
using System;
using System.Collections;
using UnityEngine;

namespace President.Models.Future
{
    public class OfflineCalculationContext : IDisposable
    {
        private ManualTimeProvider m_provider;
        private DateTime           m_from;
        private DateTime           m_to;

        private static Logger logger = new Logger("offcalc");

        public OfflineCalculationContext(DateTime from, DateTime to)
        {
            m_from     = from;
            m_to       = to;
            m_provider = new ManualTimeProvider(from, TimeProvider.defaultProvider);
            TimeProvider.SetDefaultProvider(m_provider);
        }

        void IDisposable.Dispose()
        {
            TimeProvider.UnsetDefaultProvider();
        }

        public IEnumerator Forwarding(Session session)
        {
            session.calculator.offlineLock.Lock();
            session.OnTick(m_from);
            var count = 500;
            // Stops after at most 500 ticks; only when that cap is used up does count drop below
            // zero, which is logged after the loop.
            while (session.calculator.nextEventAt <= m_to
                  && count-- > 0
                  )
            {
                // The clock only moves forward; an event already due is ticked at the current
                // time.
                if (TimeProvider.time < session.calculator.nextEventAt)
                {
                    m_provider.SetTime(session.calculator.nextEventAt);
                }
                session.OnTick(TimeProvider.time);
                // Yielding once per tick lets a coroutine spread the work across frames, while
                // Forward drains it in one call.
                yield return 0;
            }

            session.calculator.offlineLock.Unlock();

            if (count < 0)
                logger.Error("loop");
        }

        public void Forward(Session session)
        {
            IEnumerator e = Forwarding(session);
            while (e.MoveNext())
            {
            }
        }
    }
}
