/*
 * Core scheduling contract for the future calculators. A Takable reports when its next event is
 * due and can take it; Takable<T> computes the event lazily through GetNextEvent, caches it until
 * Purge, and purges after each Take so the next query recomputes. Events carry their time and an
 * optional context passed back to Take.
 */
using System;
using UnityEngine;

namespace President.Models.Future
{
    public abstract class Takable
    {
        [Describe("次回更新時間")]
        public abstract DateTime nextEventAt { get; }

        public abstract void Take();

        public abstract void Purge();

        public virtual Calculator parent { get; set; }
        /// <summary>
        /// Reads through parent, so parent must be set before this is used.
        /// </summary>
        protected bool isOffline { get { return parent.isOffline; } }
    }

    public class TakableEvent
    {
        [Describe("日時")] public DateTime at;
    }

    public class TakableEvent<T> : TakableEvent where T : class
    {
        [Describe("引数")] public T context;

        public TakableEvent(DateTime t, T context)
        {
            // DateTime.MinValue is rejected; Never uses DateTime.MaxValue to mean no event.
            if (t == DateTime.MinValue)
            {
                throw new InvalidOperationException("invalid time");
            }
            at = t;
            this.context = context;
        }
    }

    public abstract class Takable<T> : Takable where T : class
    {
        [Describe("次に起こるイベント")]
        protected Event m_event;

        protected static Logger logger = new Logger("calculator");

        /// <summary>
        /// Shared instance with no context whose time, DateTime.MaxValue, sorts after every real
        /// event.
        /// </summary>
        public static readonly Event Never = new Event(DateTime.MaxValue);

        public Event nextEvent { get { return m_event; } }

        /// <summary>
        /// Public wrappers that reach the protected GetNextEvent and Take without touching the
        /// cached event.
        /// </summary>
        public Event ProxyGetNextEvent()
        {
            return GetNextEvent();
        }

        public void ProxyTake(T context)
        {
            Take(context);
        }

        /// <summary>
        /// 次回更新時間
        /// </summary>
        public override DateTime nextEventAt
        {
            get
            {
                // The event is computed once and reused until Purge, so state changes in between
                // do not move it.
                if(m_event == null) { m_event = GetNextEvent(); }
                return m_event.at;
            }
        }

        public override void Take()
        {
            if(m_event == null) { m_event = GetNextEvent(); }
            Take(m_event.context);
            // Purging after the action makes the next nextEventAt call compute a fresh event.
            Purge();
        }

        public override void Purge()
        {
            m_event = null;
        }

        protected abstract Event GetNextEvent();

        protected abstract void Take(T context);

        public class Event : TakableEvent<T>
        {
            public Event(DateTime at) : base(at, null) { }
            public Event(DateTime at, T context) : base(at, context) { }
        }
    }
}
