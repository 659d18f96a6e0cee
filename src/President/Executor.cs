/*
 * Runs actions against a context and tracks which ones are still in flight. Execute binds each
 * action to the context and to this executor, and it keeps the action as executing until its
 * completion event fires. A stack tracks nested Execute calls, so OnCompleteExecution runs once
 * the outermost call returns. Subclasses supply ExecuteImpl, and Do turns a boolean step into an
 * exception result.
 */
namespace President
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Collections;
	using Core;

	public abstract class Executor<T>
	{
		protected static Logger logger = new Logger("network.executor");

		public const string FAIL_MESSAGE = "Failed";

		public event System.Action<ActionBase<T>, T> OnStart;

		public event System.Action<ActionBase<T>, T, bool, bool> OnExecute;

		private Stack<ActionBase<T>> m_actionStack = new Stack<ActionBase<T>>();

		private LinkedList<ActionBase<T>> m_executingActions = new LinkedList<ActionBase<T>>();

		public virtual bool ShouldLock()
		{
			return true;
		}

		public virtual bool DontManageUser()
		{
			return false;
		}

		public virtual void Execute(T context, ActionBase<T> action)
		{
			action.self = context;
			action.SetExecutor(this);
			// The action stays listed until OnCompleteSync removes it, which can happen after
			// Execute returns, so isBusy may stay true after this call.
			m_executingActions.AddLast(action);
			action.OnCompleteSync += OnCompleteAction;

			this.m_actionStack.Push(action);
			try
			{
				this.ExecuteImpl(context, action);
			}
			finally
			{
                // Running in finally keeps the nesting depth correct when ExecuteImpl throws, and
                // the exception still propagates afterwards.
                m_actionStack.Pop();

                if (m_actionStack.Count == 0)
				{
					OnCompleteExecution();
				}
			}
		}

		public IEnumerator WaitForActionsComplete()
		{
			while (isBusy)
			{
				yield return null;
			}
		}

		public IEnumerator WaitForActionComplete(System.Type type)
		{
			// Matches the exact runtime type only, so subclasses of the given type do not prolong
			// the wait.
			while (m_executingActions.Any(x => (x.GetType() == type)))
			{
				yield return 0;
			}
		}

		public bool isBusy
		{
			get
			{
				return this.m_executingActions.Any();
			}
		}

		public virtual void ReportCombined(ActionBase action)
		{

		}

		private void OnCompleteAction(ActionBase complete)
		{
			// An action that is not an ActionBase<T> becomes null here, and nothing is removed.
			this.m_executingActions.Remove(complete as ActionBase<T>);
		}

		public virtual void OnCompleteExecution()
		{
		}

		protected virtual void ExecuteImpl(T context, ActionBase<T> action)
		{
		}

		protected void StartAction(ActionBase<T> action, T context)
		{
			this.OnStart.SafeInvoke<ActionBase<T>, T>(action, context);
		}

		protected void ExecuteAction(ActionBase<T> action, T context, bool combined, bool speculative = false)
		{
			if (this.OnExecute != null)
			{
				this.OnExecute(action, context, combined, speculative);
			}
		}

		/// <summary>
		/// Returns null on success, the thrown exception if the step throws, or an
		/// ActionFailedException with FAIL_MESSAGE when the step returns false.
		/// </summary>
		protected Exception Do(Func<bool> action)
		{
			bool result = false;

			try
			{
				result = action.Invoke();
			}
			catch (Exception e)
			{
				ExceptionDebugger.DetectUnsupportedException(e);
				return e;
			}

			if (!result)
			{
				return new ActionFailedException(FAIL_MESSAGE);
			}

			return null;
		}
	}
}
