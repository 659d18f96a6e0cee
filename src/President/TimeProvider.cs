/*
 * Supplies a game clock anchored to an authorized DateTime plus the real seconds elapsed locally
 * since that anchor. Each Update adds the real frame delta times timeScale to the elapsed seconds.
 * GetTime then adds the debug offset timeAdd and a correction term. SetAuthorizedTime re-anchors
 * the clock, and a small gap from the previous clock sets a correction that UpdateDelta shrinks
 * over later frames. A static stack chooses the default provider: each instance pushes itself in
 * Awake and pops the top in OnDestroy.
 */
using UnityEngine;
using President.Models;

namespace President
{
    using System.Collections.Generic;
    using System;

    public class TimeProvider : SingletonBehaviour<TimeProvider>, ITimeProvider
    {
        private static Logger logger = new Logger("ingame.time");

        public float timeScale = 1f;
        public double timeAdd = 0; // for debug
        
        // delta는 캐시 해서 써여된다
        public float m_lastDeltaTime = 0f; 
        public float m_delta = 0f;
        
        // 시간의 기준이 되는 unixTime
        private System.DateTime? m_timeOffset = null;
        // 로컬에서 흐른 시간
        private double m_timeElapsed = 0;

        private double m_timeAdjust = 0;
        private bool m_shouldAdjust = false;
        
        /// <summary>
        /// The most recently pushed provider is the default. Pushes and pops must pair up, since
        /// Pop removes whatever is on top and throws on an empty stack.
        /// </summary>
        private static Stack<ITimeProvider> s_timeProviders = new Stack<ITimeProvider>();

        public static TimeProvider authorizedProvider
        {
            get; 
            private set;
        }

        public double timeElapsed 
        {
            get { return m_timeElapsed; }
            set { m_timeElapsed = value; }
        }

        public static ITimeProvider defaultProvider
        {
            get
            {
                if (s_timeProviders.Count == 0)
                    return null;
                
                return s_timeProviders.Peek();
            }
        }

        public static void SetDefaultProvider(ITimeProvider provider)
        {
            s_timeProviders.Push(provider);
        }

        public static void UnsetDefaultProvider()
        {
            s_timeProviders.Pop();
        }

        void Awake()
        {
            // The last instance to run Awake becomes authorizedProvider.
            authorizedProvider = this;
            s_timeProviders.Push(this);
        }

        void OnDestroy()
        {
            s_timeProviders.Pop();
        }
        
        public bool isValid { get { return m_timeOffset != null; } }
        
        public static System.DateTime time
        {
            get
            {
                // If no provider is registered, defaultProvider returns null and this call throws
                // NullReferenceException.
                return defaultProvider.GetTime();
            }
        }
        
        public System.DateTime GetTime()
        {
            // m_timeOffset stays null until the first SetAuthorizedTime, so reading the clock
            // before that throws.
            if(isValid == false)
                throw new System.InvalidOperationException("unauthroized time");
            
            return m_timeOffset.Value.AddSeconds(m_timeElapsed + timeAdd + m_timeAdjust);
        }

        public System.DateTime GetTimeWithoutAdjust()
        {
            if (isValid == false)
                throw new System.InvalidOperationException("unauthroized time");

            return m_timeOffset.Value.AddSeconds(m_timeElapsed + timeAdd);
        }


        public void SetAuthorizedTime(DateTime unixTime)
        {
            if(m_timeOffset != null) 
            {
                // GetTime here still includes the previous correction, and the gap is stored as an
                // absolute value. Example: a 3 s gap lies in (2, 5], so only m_shouldAdjust is
                // set; a 10 s gap is discarded to 0.
                m_timeAdjust = System.Math.Abs((GetTime() - unixTime).TotalSeconds);
                if (m_timeAdjust > 5.0)
                {
                    m_timeAdjust = 0;   // 서버 점검으로 시간이 뛰었을 수도 있다. 이것은 그냥 그대로 두자.
                }
                else if(m_timeAdjust > 2.0)
                {
                    m_shouldAdjust = true;      // 시간을 조정하면 Se에 영향이 있을 수 있어서 조정 플래그만 세움
                }
            }

            // Re-anchoring zeroes the elapsed time and restarts the delta timer, so the next frame
            // does not count time from before the new anchor.
            m_timeOffset = unixTime;
            InitDelta();
            m_timeElapsed = 0;
        }

        private void InitDelta()
        {
            m_lastDeltaTime = Time.realtimeSinceStartup;
        }

        private void UpdateDelta()
        {
            float time = Time.realtimeSinceStartup;
            m_delta = time - m_lastDeltaTime;
            m_lastDeltaTime = time;

            if (m_shouldAdjust)
            {   // 시간이 조정되어야 하면.. 프레임 경과 시간의 절반씩 조정
                // Each frame corrects by half its real duration. Example: a 0.02 s frame allows
                // 0.01 s, so a 3 s correction needs about 300 such frames.
                double unitAdjust = Math.Abs(m_delta) * 0.5f;
                // When the remainder is within one step, it is set to zero instead of being
                // stepped past zero.
                if (Math.Abs(m_timeAdjust) <= unitAdjust)
                {   // 다 조정되었으면 조정 플래그 off
                    m_shouldAdjust = false;
                    m_timeAdjust = 0;
                }
                else
                {   // 시간을 조정한다.
                    if (m_timeAdjust > 0)
                        m_timeAdjust -= unitAdjust;
                    else
                        m_timeAdjust += unitAdjust;
                }
            }
        }

        void Update()
        {
            UpdateDelta();
            // Deltas come from realtimeSinceStartup, so Unity's Time.timeScale has no effect here;
            // only this class's timeScale field scales the clock.
            m_timeElapsed += m_delta * timeScale;
        }

        void OnApplicationPause(bool paused)
        {
            // On resume the delta timer restarts at the current real time, so the paused interval
            // is not added by the next Update.
            if (paused == false)
            {
                InitDelta();
            }
        }
    }
}
