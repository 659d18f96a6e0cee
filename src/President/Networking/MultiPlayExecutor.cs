/*
 * Runs game actions in multiplayer by executing them locally first. A local action is prepared and
 * synced right away, its resource cost is recorded, and it waits in a pending table keyed by hash
 * until the server echoes it. ExecuteOnOthers handles echoed or foreign actions. A matching
 * pending action is either confirmed, taking server values for fields marked OverwriteField, or
 * failed with its resources refunded. An unknown action runs Prepare, Execute and Finish as a
 * remote action. Errors other than ActionFailedException are logged and reported as critical.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using President.Models;

namespace President.Networking
{
	public class MultiPlayExecutor : SinglePlayExecutor
	{
		protected Dictionary<string, ActionBase<UserModel>> m_pendingActions = new Dictionary<string, ActionBase<UserModel>>();
		/// <summary>
		/// Coins and battle points an action spent before server confirmation, keyed by action
		/// hash, so that a failure can refund them.
		/// </summary>
		private Dictionary<string, UserResources> m_diffResources = new Dictionary<string, UserResources>();

		public event Action OnIncompatibleAction = () => {
		};

		public MultiPlayExecutor (Session session) : base (session)
		{
		}

		public override bool ShouldLock ()
		{
			return true;
		}

		/// <summary>
		/// Adds the recorded difference back. If Prepare took coin from 100 to 70, the stored diff
		/// is 30 and the refund restores 100. The entry is then removed, so a second call for the
		/// same hash does nothing.
		/// </summary>
		public void RollbackResources (string hash)
		{
			if (!m_diffResources.ContainsKey (hash)) {
				return;
			}
			
			UserResources diff = m_diffResources [hash];
			UserModel self = Session.current.user;
			
			self.coin += diff.coin;
			self.battlePoint += diff.battlePoint;
			m_diffResources.Remove (hash);
		}

		public void ExecuteOnOthers (UserModel otherUser, ActionBase<UserModel> action, bool combined = false)
		{
			// A combined action is expanded. Its own pending entry is dropped, and each inner
			// action is handled against its own executing context.
			if (action is CombinedAction) {
				m_pendingActions.Remove (action.hash);

				foreach (PresidentAction a in (action as CombinedAction).actions) {
					ExecuteOnOthers (a.executingContext, a, true);
				}

				return;
			} 

			ActionBase<UserModel> pendingAction = null;
			if (m_pendingActions.TryGetValue (action.hash, out pendingAction)) {
				m_pendingActions.Remove (action.hash);

				// For a single failed pending action, execution continues after FailSync and
				// Finish, so the ErrorAction itself then runs through the remote path below.
				if (action is ErrorAction) {
					// エラーアクションの場合は便宜的にコロン思考を生かしているために、
					// 成功アクションよりも優先度が高かった為、、成功して失敗しているアクションの
					// finishでリソース返還していたが、失敗して返還せずに成功失敗の失敗させる
					if (pendingAction is CombinedAction) {
						foreach (PresidentAction act in (pendingAction as CombinedAction).actions) {
							m_pendingActions.Remove (act.hash);	
							act.FailSync ();
							Do (() => act.Finish (otherUser));
							RollbackResources (act.hash);
							TryRemoveDiffResources (act);
						}
						return;
					} else {
						pendingAction.FailSync ();
						Exception fe = Do (() => pendingAction.Finish (otherUser));			
						if (fe != null) {
							Executor<UserModel>.logger.Error ("failed in finish: {0}", pendingAction);
						}
					}
				} else {					
					// Server copies of marked fields replace the locally computed values. GetValue
					// needs the incoming action to be an instance of the field's declaring type.
					FieldInfo[] fields = pendingAction.GetType ().GetFields (BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.GetField);
					foreach (FieldInfo field in fields) {
						if (field.GetAttribute<OverwriteFieldAttribute> () != null) {
							field.SetValue (pendingAction, field.GetValue (action));
						}
					}
					pendingAction.Success ();
					action = pendingAction;
				}
			} else if (isAlreadyDoneAction (action)) {
				return;
			}

			if (action != pendingAction) {
				action.self = Session.current.user;
			}
			
			Exception e = null;
			// A confirmed pending action skips Prepare because Prepare already ran when
			// ExecuteImpl started it locally.
			if (action == pendingAction) {
				ExecuteAction (action, otherUser, combined);
				e = Do (() => action.Execute (otherUser));
				if (e != null) {
					TryHandleError ("error in Execute: {0}", e);
				}
				e = Do (() => action.Finish (otherUser));
				if (e != null) {
					TryHandleError ("error in Finish: {0}", e);
				}
			} else {
				action.isRemoteAction = true;
				e = Do (() => action.Prepare (otherUser));
				if (e != null) {
					TryHandleError ("error in Prepare: {0}", e);
				}
				ExecuteAction (action, otherUser, combined);
				e = Do (() => action.Execute (otherUser));
				if (e != null) {
					TryHandleError ("error in Execute: {0}", e);
				}
				e = Do (() => action.Finish (otherUser));
				if (e != null) {
					TryHandleError ("error in Finish: {0}", e);
				}
			}
			
			TryRemoveDiffResources (action);
		}

		private void TryRemoveDiffResources (ActionBase<UserModel> action)
		{
			if (m_diffResources.ContainsKey (action.hash)) {
				m_diffResources.Remove (action.hash);
			}
		}

		/// <summary>
		/// Hook for subclasses to drop a non-pending action that was already applied. The base
		/// treats every such action as new.
		/// </summary>
		protected virtual bool isAlreadyDoneAction (ActionBase<UserModel> action)
		{
			return false;
		}

		protected bool CanExecute (ActionBase<UserModel> action)
		{
			return VersionContext.IsCompatibleWith (action.requiredVersion);
		}

		protected void DetectedIncompatibleAction ()
		{
			OnIncompatibleAction ();
		}

		private void TryHandleError (string format, Exception ex)
		{
			if (ex is ActionFailedException) {
				return;
			}
			Error (format, ex);
		}

		private void Error (string format, params object[] args)
		{
			string msg = string.Format (format, args);
			Executor<UserModel>.logger.Error (msg);
			DetectError (new ClientError (msg, ErrorType.CRITICAL));
		}

		public override void ReportCombined (ActionBase action)
		{
			if (action is PresidentAction) {
				m_pendingActions [action.hash] = action as PresidentAction;
			}
		}

		/// <summary>
		/// Actions without MultiPlayActionAttribute stop after StartAction and are never held as
		/// pending.
		/// </summary>
		protected override void ExecuteImpl (UserModel context, ActionBase<UserModel> action)
		{
			action.self = Session.current.user;
			action.executingContext = context;
			StartAction (action, action.self);

			MultiPlayActionAttribute attr = action.GetType ().GetAttribute<MultiPlayActionAttribute> ();
			if (attr == null) {
				return;
			}
			
			if (!CanExecute (action)) {
				DetectedIncompatibleAction ();
				action.Finish (action.executingContext);
				return;
			}
			
			// 差分リソースを計算するため
			UserResources beforeResources = new UserResources (Session.current.user);
			
			Exception e;
			if ((e = Do (() => action.Prepare (context))) == null) {
				// This snapshot is taken before Sync, so the stored diff covers only what Prepare
				// changed.
				UserResources afterResources = new UserResources (Session.current.user);
				if ((e = Do (() => {
					action.Sync (context);
					return true;
				})) == null) {
					if (attr.hasDecresingResouce) {
						m_diffResources.Add (action.hash, beforeResources - afterResources);
					}
					
					m_pendingActions [action.hash] = action;
				} else {
					// A failure in Prepare or Sync ends the action at once, and the action is not
					// stored as pending.
					action.FailSync ();
					action.Finish (context);
				}
			} else {
				action.FailSync ();
				action.Finish (context);
			}
		}
	}
}
