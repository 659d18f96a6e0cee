/*
 * Runs actions locally and defers their server sync: ExecuteImpl starts, prepares and executes
 * each action and queues it, and OnCompleteExecution later syncs each queued action that is not
 * yet finished, finishing it when its sync completes. In a multiplay session, actions without
 * MultiPlayActionAttribute are dropped. A step that throws is reported as a critical ClientError
 * and its action is finished at once.
 */
namespace President.Networking {
	using System;
	using System.Collections.Generic;
	
	using Models;

	public class SinglePlayExecutor : PresidentExecutor
	{
		protected Queue<ActionBase<UserModel>> m_syncQueue = new Queue<ActionBase<UserModel>>();
		
		public SinglePlayExecutor( Session session ) : base( session )
		{
		}

		private bool isMulti
		{
			get
			{
				if( m_session.isMulti )
				{
					return true;
				}
				return false;
			}
		}

		public override bool ShouldLock()
		{
			return false;
		}

		/// <summary>
		/// Returns false after reporting and finishing the action when the step throws, so callers
		/// stop; Do yields null when no exception occurred.
		/// </summary>
		protected bool Try( Func<UserModel, bool> method, ActionBase<UserModel> action )
		{
			var ex = Do( () => method( action.executingContext ) );
			if(ex != null)
			{
				DetectError(
					new ClientError(
						string.Format( "{0} failed: {1}, {2}", method, action, ex ),
						ErrorType.CRITICAL,
						false
					) );
				action.Finish( action.executingContext );
				return false;
			}
			return true;
		}

		protected override void ExecuteImpl( UserModel proxyUser, ActionBase<UserModel> action )
		{
			action.self = Session.current.user;
			action.executingContext = proxyUser;
			
			if( isMulti && action.GetType().GetAttribute<MultiPlayActionAttribute>() == null )
				return;
			
			m_syncQueue.Enqueue( action );
			StartAction( action, action.self );
			if( ! Try( action.Prepare, action ) )
				return;
			ExecuteAction( action, action.self, false, true );
			if( ! Try( action.Execute, action ) )
				return;
		}

		public override void OnCompleteExecution()
		{
			while(0 < m_syncQueue.Count)
			{
				var action = m_syncQueue.Dequeue();
				if( action.finished )
					continue;
				if( ! Try( action.Sync, action ) )
					continue;
				action.OnCompleteSync += (act) =>
				{
					action.Finish( action.executingContext );
				};
			}
		}
	}
}
