/*
 * Runs actions locally against the current user with no server round trip: Dispatch calls
 * StartAction, Prepare, SetExecutor, Execute, Success and Finish in that order. When built with
 * syncComplete, a CompleteSceneAction is instead retargeted to the original user behind the
 * PseudoLoginModel and synced, and it finishes only once that sync completes.
 */
namespace President.Networking
{
	using President.Models;
	
	public class PseudoExecutor : PresidentExecutor
	{
		private bool m_syncComplete;
		
		public PseudoExecutor( Session session, bool syncComplete ) : base( session )
		{
			m_syncComplete = syncComplete;
		}
		
		public void Dispatch(ActionBase<UserModel> action)
		{
			action.self = Session.current.user;
			Dispatch(action.executingContext, action);
		}

		private void Dispatch( UserModel context, ActionBase<UserModel> action )
		{
			StartAction( action, context );

			action.Prepare( context );
			action.SetExecutor( this );
			action.Execute( context );
			action.Success();
			action.Finish( context );
		}

		protected override void ExecuteImpl( UserModel context, ActionBase<UserModel> action )
		{
			action.self = Session.current.user;
			action.executingContext = context;
			
			// データ同期ののち差据えるようにする
			// MEMO: 本人データで実行することが大前提なので、同期が完了したら完了させる。
			if( m_syncComplete && action is CompleteSceneAction )
			{
				// Requires the session's source login model to be a PseudoLoginModel.
				var originalUser = ( Session.current.sourceLoginModel as PseudoLoginModel ).originalUser;
				( action as CompleteSceneAction ).userId = originalUser.id;
				action.self = originalUser;
				action.executingContext = originalUser;
				action.OnCompleteSync += ( x ) =>
				{
					action.Finish( originalUser );
				};
				action.Sync( originalUser );
			}
			else
			{
				Dispatch( action );
			}
		}
	}
}
