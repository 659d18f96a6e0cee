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
			// Friend social actions not flagged as local for me take the friend path. Everything
			// else runs as single play.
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

		protected override bool isAlreadyDoneAction( ActionBase<UserModel> action )
		{
			var presidentAction = action as PresidentAction;
			if( presidentAction == null )
			{
				return false;
			}
			// Counts as already done when the action's userId is the current user's id. A
			// non-PresidentAction never counts.
			return
				presidentAction.userId == Session.current.user.id;
		}

		private void ExecuteFriendAction( UserModel context, ActionBase<UserModel> action )
		{
			// Incompatible actions are reported and finished without running.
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
					// Kept by hash until the sync result arrives; a later action with the same
					// hash replaces it.
					m_pendingActions[ action.hash ] = action;
				}
				else
				{
					// Whether Prepare or Sync fails, the sync is marked failed and the action
					// finishes with the same context.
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

	/// <summary>
	/// The visitors of a friend's city and their chat: creates and finds the visitor of each user
	/// met, and shows what they write on them and in the friend message log.
	/// </summary>
	public class FriendSocialManager : SingletonBehaviour<FriendSocialManager>
	{
		public Grid.VisitorMessage visitorMessagePrefab;
		public FriendMessageLog friendMessageLog;

		private System.Collections.Generic.Dictionary<int, Grid.Visitor> m_visitors = new System.Collections.Generic.Dictionary<int, Grid.Visitor>();
		private System.Collections.Generic.HashSet<int> m_metUsers = new System.Collections.Generic.HashSet<int>();

		/// <summary>
		/// onCreated gets the visitor once its model is loaded.
		/// </summary>
		public void CreateVisitor(VisitorModel model, Action<Grid.Visitor> onCreated)
		{
			var passport = new PassportModel(model.passportId, model.variationNum, model.skinVariationNum);
			var visitor = Grid.Visitor.Create(passport, (v, holder, ok) => {
				v.model = model;
				if (onCreated != null) onCreated(v);
			});
			m_visitors[model.id] = visitor;
		}

		public Grid.Visitor GetVisitor(int userId)
		{
			Grid.Visitor visitor;
			m_visitors.TryGetValue(userId, out visitor);
			return visitor;
		}

		public void DestroyVisitor(VisitorModel model)
		{
			var visitor = GetVisitor(model.id);
			if (visitor != null)
			{
				m_visitors.Remove(model.id);
				Destroy(visitor.gameObject);
			}
		}

		public void AddMetUser(int userId)
		{
			m_metUsers.Add(userId);
		}

		/// <summary>
		/// False when the user has no visitor here or it already holds a capsule.
		/// </summary>
		public bool SetCapsule(int userId, int itemId)
		{
			var visitor = GetVisitor(userId);
			return visitor != null && visitor.SetCapsule(itemId);
		}

		/// <summary>
		/// Shows a message over the user's visitor and in the log; finish ends the user's writing.
		/// </summary>
		public void UpdateMessage(int userId, string message, bool finish)
		{
			var visitor = GetVisitor(userId);
			if (visitor == null) return;
			visitor.SetMessage(message);
			if (friendMessageLog != null)
			{
				friendMessageLog.UpdateMessage(visitor.model.name, message, userId == Session.current.self.id, visitor, false);
			}
			if (finish) EndWriteMessage(userId);
		}

		public void BeginWriteMessage(int userId)
		{
			var visitor = GetVisitor(userId);
			if (visitor != null && friendMessageLog != null)
			{
				friendMessageLog.BeginWriteMessage(visitor.model.name, visitor);
			}
		}

		public void EndWriteMessage(int userId)
		{
			if (friendMessageLog != null) friendMessageLog.EndWriteMessage(userId);
		}

		public void ClearMessage()
		{
			if (friendMessageLog != null) friendMessageLog.Clear();
		}
	}
}
