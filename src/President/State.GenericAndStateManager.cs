/*
 * Provides a base class for component states and a wrapper that routes state changes to a manager
 * component of type T on the same GameObject. A state finds its manager with GetComponent in
 * Awake, or on first access through the manager property. Enter and Leave run the subclass hooks
 * and log any exception instead of rethrowing it. They then send OnEnterState or OnLeaveState to
 * the manager's GameObject. StateManager holds only the manager and forwards Enter, Leave and
 * current-state queries to the manager's EnterImpl, LeaveImpl and GetCurrentState calls.
 */
using UnityEngine;
using Core;

namespace President
{
    public abstract class State<T> : State
        where T : MonoBehaviour
    {
        private T m_manager;

        private static Logger logger = new Logger("president.state");

        public bool frozen { get; protected set; }

        public void Freeze()
        {
            frozen = true;
        }

        protected bool isActiveState
        {
            // The implicit bool conversion of a Unity object is false once the component is
            // destroyed. Because of that, this check fails for destroyed states as well as
            // disabled ones.
            get { return this && enabled == true; }
        }

        protected State()
        {
        }

        public T manager
        {
            get
            {
                // The lookup runs again whenever the cached reference is null or destroyed, such
                // as when the property is read before Awake has run.
                if (m_manager == null)
                {
                    AcquireManager();
                }
                return m_manager;
            }
        }

        private void Awake()
        {
            AcquireManager();
        }

        private void AcquireManager()
        {
            m_manager = GetComponent<T>();
        }

        public void Enter<STATE>()
            where STATE : State<T>, new()
        {
            // The generic Enter overloads go through the manager's State() accessor, so switching
            // states is always decided on the manager side.
            manager.State().Enter<STATE>();
        }

        public void Enter<STATE>(System.Action<STATE> initializer)
            where STATE : State<T>, new()
        {
            manager.State().Enter<STATE>(initializer);
        }

        public virtual void Enter()
        {
            // A failing EnterImpl is logged and swallowed, so OnEnterState is still sent for a
            // state whose setup threw.
            try
            {
                EnterImpl();
            }
            catch (System.Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                logger.Error(ExceptionDebugger.BriefInExceptional(e));
            }
            // DontRequireReceiver lets the message go out even when no component on the manager's
            // GameObject handles it.
            manager.SendMessage("OnEnterState", this, SendMessageOptions.DontRequireReceiver);
        }

        public virtual void Leave()
        {
            try
            {
                LeaveImpl();
            }
            catch (System.Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                logger.Error(ExceptionDebugger.BriefInExceptional(e));
            }

            manager.SendMessage("OnLeaveState", this, SendMessageOptions.DontRequireReceiver);
        }

        protected virtual void EnterImpl()
        {
        }

        protected virtual void LeaveImpl()
        {
        }

        private void OnDestroy()
        {
            // Only a state that is still enabled runs Leave when destroyed, so LeaveImpl is not
            // called for a state destroyed while disabled.
            if (isActiveState)
            {
                Leave();
            }
        }
    }

    public class StateManager<T> where T : MonoBehaviour
    {
        private T m_manager;
        public StateManager(T manager)
        {
            m_manager = manager;
        }

        public void Leave()
        {
            m_manager.LeaveImpl();
        }

        public STATE Enter<STATE>()
            where STATE : State<T>, new()
        {
            return m_manager.EnterImpl<STATE, T>(x => { });
        }

        public STATE Enter<STATE>(System.Action<STATE> initializer)
            where STATE : State<T>, new()
        {
            return m_manager.EnterImpl<STATE, T>(initializer);
        }

        /// <summary>
        /// The manager's current state (M is the manager's type).
        /// </summary>
        public State<T> GetCurrentState<M>() where M : T
        {
            return m_manager.GetCurrentState<T>();
        }

        public STATE TryEnter<STATE>()
            where STATE : State<T>, new()
        {
            // An `is` test also matches subclasses of STATE. In that case the method returns null
            // without re-entering; otherwise it enters with an empty initializer.
            if (m_manager.GetCurrentState<T>()  is STATE)
                return null;
            
            return m_manager.EnterImpl<STATE, T>(x => { });
        }
    }
}
