/*
 * Orders actions from the server by sequence id and hands them to a callback one at a time.
 * Dispatch passes actions without a positive id, and error actions, straight through, and drops
 * ids the session has already reached. Other actions are queued. DispatchImpl then keeps running
 * the pending action whose id equals version plus one, advancing the version each time. Hashes of
 * the last 50 executed actions let duplicates be skipped. When nothing can run because an earlier
 * id is missing, OnTick times the gap: it first raises OnRequest, and on a later tick it reports
 * an error.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Networking;

namespace President.Networking {
    public class ActionDispatcher {
        public Action OnRequest;
        bool m_requested;
        bool m_errorProcessed;

        protected Session m_session;
        protected int m_version;

        LinkedList<PresidentAction> m_pendingActions = new LinkedList<PresidentAction>();
        /// <summary>
        /// Newest hash is first, and AddAndClean caps the list at 50 entries.
        /// </summary>
        LinkedList<string> m_executedActions = new LinkedList<string>();

        //--------------------------------------------------

        protected static Logger logger = new Logger("networking");

        public ActionDispatcher(Session session, int version) {
            m_session = session;
            m_version = version;
        }

        public int version {
            get {
                return m_version;
            }
        }

        public virtual int estimatedVersion {
            get {
                return m_version;
            }
        }

        /// <summary>
        /// Start of a gap where queued actions wait on a missing earlier id; cleared once any
        /// action runs.
        /// </summary>
        DateTime? m_inconsistentActionAt;

        public virtual void Executed(ActionBase<UserModel> action, UserModel context, bool combined, bool speculative) {
            AddAndClean(action as PresidentAction);
        }

        public virtual void SyncStarted(ActionBase<UserModel> action) {
        }

        protected void AddAndClean(PresidentAction action) {
            m_executedActions.AddFirst(action.hash);
            if (m_executedActions.Count > 50) {
                m_executedActions.RemoveLast();
            }
        }

        public virtual void Dispatch(PresidentAction action, Action<PresidentAction> callback) {
            if (null == action)
                return;

            // Actions with no positive sequence id, and error actions, bypass ordering and are
            // handed to the callback immediately.
            if (action.sequenceId <= 0 || action is ErrorAction) {
                callback(action);
                return;
            }

            // Ids at or below the session's current sequence id are dropped without calling the
            // callback.
            if (action.sequenceId <= m_session.currentSequenceId) {
                return;
            }
            
            DispatchImpl(action, callback);
        }

        protected virtual void DispatchImpl(PresidentAction action, Action<PresidentAction> callback)
        {
            m_pendingActions.AddLast(action);

            int n = 0;
            while (DispatchOnce(callback))
                n++;

            if (0 == n)
            {
                if (!m_inconsistentActionAt.HasValue)
                {
                    // Example: at version 10, action 12 arrives while 11 is missing, so nothing
                    // runs and the timer starts. An id at or below the version does not start it.
                    if (action.sequenceId > m_version)
                        m_inconsistentActionAt = DateTime.Now;
                }
            }
            else
            {
                // Progress re-arms OnRequest for a later gap. The error flag is not reset here.
                m_requested = false;
                m_inconsistentActionAt = null;
            }
        }

        protected virtual void OnUpdateVersion() {
        }

        private bool DispatchOnce(Action<PresidentAction> callback)
        {
            bool ret = false;
            for (var cur = m_pendingActions.First; cur != null; cur = cur.Next)
            {
                if (cur.Value.sequenceId == m_version + 1)
                {
                    ret = true;
                    try
                    {
                        // An action whose hash is among the recent ones still advances the
                        // version, but the callback is skipped.
                        if (!m_executedActions.Any(x => x == cur.Value.hash))
                            callback(cur.Value);
                    }
                    catch (Exception e)
                    {
                        ExceptionDebugger.DetectUnsupportedException(e);
                        logger.Error("{0}", e);
                    }
                    finally
                    {
                        // This is in finally, so a callback that throws still advances the version
                        // and removes its node instead of blocking that id forever.
                        m_version++;
                        OnUpdateVersion();
                        m_pendingActions.Remove(cur);
                    }
                    break;
                }
            }

            // Clears stale entries at or below the new version, such as duplicates of the id that
            // just ran.
            for (var cur = m_pendingActions.First; cur != null;)
            {
                var next = cur.Next;
                if (cur.Value.sequenceId <= m_version)
                    m_pendingActions.Remove(cur);
                cur = next;
            }

            return ret;
        }

        public void OnTick() {
            if (m_inconsistentActionAt != null) {
                var dt = DateTime.Now - (DateTime)m_inconsistentActionAt;
                // The request fires once per gap. Once it has fired, later ticks fall to the error
                // branch, which fires at most once for this dispatcher.
                if (dt > ConstantsDef.Instance.inconsistentActionDuration && !m_requested) {
                    m_requested = true;
                    Core.SafeInvokeExtensions.SafeInvoke(OnRequest);
                }
                else if (dt > ConstantsDef.Instance.inconsistentErrorDuration & !m_errorProcessed) {
                    m_errorProcessed = true;
                    SingletonBehaviour<MultiPlayManager>.Instance.DetectError(Error.Unknown);
                }
            }
        }

        public virtual void OnPushExecutor(PresidentExecutor executor)
        {
        }
    }
}
