using System;
using System.Collections.Generic;
using UnityEngine;

namespace President.Grid
{
    /// <summary>
    /// Runs scheduled actions once, after the Update of the frame in which they were scheduled
    /// (in LateUpdate), so several changes made in one frame are handled together and in order.
    /// An action scheduled while the queue runs waits for the next frame.
    /// </summary>
    public class DelayedCall : MonoBehaviour
    {
        static DelayedCall s_runner;
        readonly List<Action> m_actions = new List<Action>();

        public static void Schedule(Action action)
        {
            if (s_runner == null)
            {
                var go = new GameObject("DelayedCall");
                DontDestroyOnLoad(go);
                s_runner = go.AddComponent<DelayedCall>();
            }
            s_runner.m_actions.Add(action);
        }

        void LateUpdate()
        {
            var actions = m_actions.ToArray();
            m_actions.Clear();
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
