/*
 * Runs a discrete-event loop over a list of Takable calculators. Each step picks the enabled
 * calculator with the earliest nextEventAt, lets it take its event, then purges every calculator.
 * Take(to, maxLoop) repeats this until the earliest event lies after the target time or none
 * remains, and it does nothing while the locker is locked. Calculators whose exact runtime type
 * was passed to Disable are skipped when choosing, until Enable removes that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Future
{
    public class Calculator : ILockable
    {
        private static Logger logger = new Logger("president.models.future.calculator");

        private HashSet<System.Type> m_disables = new HashSet<System.Type>();
        private LinkedList<Takable> m_forwardables = new LinkedList<Takable>();
        public Locker m_offlineLock = new Locker();
        private Locker m_locker = new Locker();

        public Calculator()
        {
            m_forwardables = new LinkedList<Takable>();
        }

        public Calculator(IEnumerable<Takable> forwardables)
        {
            m_forwardables = new LinkedList<Takable>(forwardables);
            foreach (var forwardable in m_forwardables)
            {
                forwardable.parent = this;
            }
        }

        /// <summary>
        /// DateTime.MaxValue here means no enabled calculator currently has an event.
        /// </summary>
        public DateTime nextEventAt
        {
            get
            {
                var cur = ChooseMin();
                return cur != null ? cur.nextEventAt : DateTime.MaxValue;
            }
        }

        public IEnumerable<Takable> forwardables
        {
            get { return m_forwardables; }
        }

        public Locker offlineLock
        {
            get { return m_offlineLock; }
        }

        public bool isOffline
        {
            get { return m_offlineLock.isLocked; }
        }

        protected virtual void OnTake()
        {
        }

        public T Get<T>() where T : Takable
        {
            // Returns the first forwardable that is a T, subclasses included, or null if none is.
            return m_forwardables.FirstOrDefault(x => x is T) as T;
        }

        public void Disable(Type t)
        {
            m_disables.Add(t);
            Purge();
        }

        public void Enable(Type t)
        {
            m_disables.Remove(t);
            Purge();
        }

        public void Take(DateTime to, int maxLoop = 0)
        {
            if (locker.isLocked)
            {
                return;
            }
            // A maxLoop of 0 means no cap; a positive value limits how many events one call may
            // take.
            for (int i = 0; maxLoop == 0 || i < maxLoop; i++)
            {
                var next = nextEventAt;
                // An event exactly at the target time is still taken; only later events stop the
                // loop.
                if (next > to || next == DateTime.MaxValue)
                {
                    break;
                }
                Take();
                Purge();
            }
        }

        public void Purge()
        {
            foreach (var forwardable in m_forwardables)
            {
                forwardable.Purge();
            }
        }

        private void Take()
        {
            // OnTake runs before the earliest calculator is chosen again, so a subclass can change
            // state that affects the choice.
            OnTake();
            var cur = ChooseMin();
            cur.Take();
        }

        private Takable ChooseMin()
        {
            var minTime = DateTime.MaxValue;
            Takable found = null;

            // Disabling matches the exact runtime type, so disabling a base type does not hide its
            // subclasses. Because the comparison is strict, ties go to the calculator that appears
            // earlier in the list.
            foreach (var forwardable in m_forwardables.Where(x => !m_disables.Contains(x.GetType())))
            {
                var time = forwardable.nextEventAt;
                if (time < minTime)
                {
                    found = forwardable;
                    minTime = time;
                }
            }

            return found;
        }

        public Locker locker
        {
            get { return m_locker; }
        }
    }
}
