/*
 * Collects every caller waiting on one asset load and reports the result to each. AddObserver
 * records a callback, a timeout and a label; ProcessTimeouts drops observers whose time ran out
 * and hands them AssetHolder.NULL. Finish gives each remaining observer its own reference on the
 * holder before calling all callbacks once. Reported progress runs up to 0.75 during download and
 * becomes 1.0 on Finish.
 */
namespace President
{
    using System.Security.Cryptography;
    using Views;

    using System;
    using System.Collections.Generic;
    using UnityEngine;


    public class AssetLoadingContext : IProgressable
    {
        private static Logger logger = new Logger("assets");
        public static readonly AssetLoadingContext nullContext = new AssetLoadingContext();

        private float m_progress = 0.0f;
        // 어떤 라벨로 몇 번 참조했는지 기록한다.
        private int m_reserveCount = 0;
        private List<string> m_labels = new List<string>();
        private LinkedList<LoadObserver> m_observers = new LinkedList<LoadObserver>();

        public AssetLoadingContext()
        {
        }

        public AssetLoadingContext(AssetLocation location, string label)
        {
            this.location = location;
            this.label = label;
        }

        float IProgressable.value { get { return m_progress; } }
        /// <summary>
        /// Download fills only three quarters of the bar: a download at 0.5 reports 0.375.
        /// </summary>
        public float downloadProgress { set { this.m_progress = 0.75f * value; } }

        public AssetBundle temporaryBundle { get; set; }

        public string label { get; private set; }
        public AssetLocation location { get; private set; }

        public void AddObserver(Action<AssetHolder> callback, int timeout, string label)
        {
            this.m_labels.Add(label);
            // One label and one count per observer, kept in step so Finish can acquire a reference
            // for each observer still waiting.
            ++this.m_reserveCount;
            this.m_observers.AddLast(new LoadObserver(callback, timeout) { label = label });
        }

        public void ProcessTimeouts()
        {
            if(m_observers.Count == 0)
                return;

            // The next node and the count are taken before any removal, so removing the current
            // observer does not break the walk.
            var it = m_observers.First;
            var count = m_observers.Count;
            for(int i = 0; i < count; ++i)
            {
                var current = it;
                it = it.Next;

                var observer = current.Value;
                // A timeout of 0 or less never expires; otherwise it is compared in seconds
                // against Time.time since the observer was added.
                if(Time.time - observer.startAt > observer.timeout && observer.timeout > 0)
                {
                    m_observers.Remove(current);
                    this.m_labels.Remove(observer.label);
                    --this.m_reserveCount;

                    observer.callback(AssetHolder.NULL);
                }
            }
        }

        public void Finish(AssetHolder holder)
        {
            this.m_progress = 1.0f;
            if(holder != null)
            {
                // The holder arrives with one reference from its creation; with three observers
                // left it gains three more and gives back the first under the context's label,
                // ending at three, one per observer.
                for(int i = 0; i < this.m_reserveCount; ++i)
                {
                    holder.Acquire(this.m_labels[i]);
                }
                holder.Release(this.label);
                this.InvokeFinish(holder);
            }
            else
            {
                this.InvokeFinish(AssetHolder.NULL);
            }
        }

        private void InvokeFinish(AssetHolder holder)
        {
            foreach(var observer in m_observers)
            {
                // Each callback is isolated, so one failing observer does not stop the rest.
                try
                {
                    observer.callback(holder);
                }
                catch(Exception e)
                {
                    ExceptionDebugger.DetectUnsupportedException(e);
                }
            }
            m_observers.Clear();
        }

        private class LoadObserver
        {
            public float startAt;
            public Action<AssetHolder> callback;
            public int timeout;
            public string label;

            public LoadObserver(Action<AssetHolder> callback, int timeout)
            {
                this.startAt = Time.time;
                this.callback = callback;
                this.timeout = timeout;
                this.label = label;
            }
        }
    }
}
