/*
 * Executes social actions: types marked FriendSocialActionAttibute without isLocalActionForMe act
 * on another user, so they are prepared and synced at once and parked in m_pendingActions by hash,
 * while all other actions take the local start, prepare and execute path and wait in m_syncQueue.
 * A friend action that cannot execute, or whose Prepare or Sync throws, is marked as a failed sync
 * and finished.
 */
namespace President.Networking
{
	using President.Models;
	using System;
	
	/// <summary>
	/// ソーシャルアクションEx
	/// </summary>
	public class SocialActionExecutor : MultiPlayExecutor
	{
		public SocialActionExecutor( Session session ) : base( session )
		{
		}
		
		protected override void ExecuteImpl( UserModel context, ActionBase<UserModel> action )
		{
			// 他人に対してのアクションExecutor
			var attr = action.GetType().GetAttribute<FriendSocialActionAttibute>();
			if( attr != null && ! attr.isLocalActionForMe )
			{
				ExecuteFriendAction(context, action);
				return;
			}
			
			SingleExecute(context, action);
		}
		
		/// <summary>
		/// ミリオネアコレクターノモデルなどそもそもマルチプレイをしていない状態でも動作可能としたい場合に使用する
		/// </summary>
		protected void SingleExecute(UserModel proxyUser, ActionBase<UserModel> action)
		{
			action.self = Session.current.user;
			action.executingContext = proxyUser;
			m_syncQueue.Enqueue( action );
			
			StartAction( action, action.self );
			if( ! Try( action.Prepare, action ) )
				return;
			ExecuteAction( action, action.self, false, true );
			if( ! Try( action.Execute, action ) )
				return;
		}

		/// <summary>
		/// Counts an action as done only when it is a PresidentAction whose userId matches the
		/// current user; any other action type gives false.
		/// </summary>
		protected override bool isAlreadyDoneAction( ActionBase<UserModel> action )
		{
			var presidentAction = action as PresidentAction;
			if( presidentAction == null )
			{
				return false;
			}
			return
				presidentAction.userId == Session.current.user.id;
		}

		private void ExecuteFriendAction( UserModel context, ActionBase<UserModel> action )
		{
			if( ! CanExecute( action ) )
			{
				DetectedIncompatibleAction();
				action.Finish( action.executingContext );
				return;
			}
			
			action.self = Session.current.user;
			action.executingContext = context;
			StartAction( action, action.self );
			Exception ex;
			if( ( ex = Do( () => action.Prepare( context ) ) ) == null )
			{
				if( ( ex = Do( () =>
				{
					action.Sync( context );
					return true;
				} ) ) == null )
				{
					// Stays unfinished here, stored under its hash for later handling.
					m_pendingActions[ action.hash ] = action;
				}
				else
				{
					action.FailSync();
					action.Finish( context );
				}
			}
			else
			{
				action.FailSync();
				action.Finish( context );
			}
		}
	}
}
