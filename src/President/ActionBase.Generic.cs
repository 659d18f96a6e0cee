/*
 * Typed lifecycle layer over ActionBase. Prepare, Execute and Finish set the matching base flag
 * and then run the overridable Impl hook. Finish also fires the OnComplete handlers, and Sync runs
 * SyncImpl only on its first call. By default the hooks succeed, except ExecuteImpl, which returns
 * false.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace President
{
	public class ActionBase<T> : ActionBase
	{
		protected Executor<T> m_executor;
		public T self{ get; set; }
		public virtual T executingContext{ get; set; }

		public void SetExecutor(Executor<T> executor)
		{
			m_executor = executor;
		}

		
		
		#region [- implementations -]
		
		public virtual bool PrepareImpl(T context)
		{
			return true;
		}
		
		public virtual bool ExecuteImpl(T context)
		{
			return false;
		}
		
		public virtual bool FinishImpl(T context)
		{
			return true;
		}

		public virtual void SyncImpl(T context)
		{
		}

		public virtual IEnumerable<Event> Visualize(T context)
		{
			yield break;
		}
		
		#endregion
		
		#region [- calls -]

		public virtual bool Prepare(T context)
		{
			// The flag is set before the hook runs, so it reads true even if the hook throws.
			prepared = true;
			return PrepareImpl(context);
		}
		
		public virtual bool Execute(T context)
		{
			executed = true;
			return ExecuteImpl(context);
		}
		
		public virtual bool Finish(T context)
		{
			finished = true;

			var ret = FinishImpl(context);
			// Handlers run after FinishImpl, so they see its effects and finished already true.
			NotifyFinish();
			return ret;
		}
		
		public virtual bool Sync(T context)
		{
			// The earlier value is kept so that a second call only logs an error and skips
			// SyncImpl. Every call returns true.
			var alreadySynced = synced;
			synced = true;

			if(!alreadySynced)
			{
				SyncImpl(context);
			}
			else
			{
				logger.Error("already synced action: {0}", this);
			}
			return true;
		}
		
		#endregion
	}
}
