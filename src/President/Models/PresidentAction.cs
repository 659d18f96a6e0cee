/*
 * Base class for the game's actions. Construction stamps the current time. Prepare attaches
 * reservations and measures how much coin and development point preparation changed. Execute pins
 * the time provider to the stamped time, acquires the stored reservations and runs the base
 * execution. Finish runs the finish logic, emits any event messages, and releases the locks the
 * action took, even when an exception is thrown. Locks are taken only through Lock, and only while
 * the executor asks for locking. Combine and IsCombinable bundle same-user collecting actions into
 * a CombinedAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using UnityEngine;
using President.Networking;
using President;
using Core;

namespace President.Models
{
	[SuperClassAttribute(typeof(ActionType), "action", SuperClassAttribute.Type.STRING)]
	public class PresidentAction : ActionBase<UserModel>, IHasHash
	{
		public enum OwnerUserType
		{
			USER,
			SELF
		}

		public PresidentAction() : base()
		{
			this.m_time = TimeProvider.time;
		}

		public virtual OwnerUserType ownerUserType { get { return OwnerUserType.SELF; } }

		public int userId { get { return m_userId; } set { m_userId = value; } }
		/// <summary>
		/// The getter looks the user up by id in the current session on each call; the setter keeps
		/// only the id, so a null value throws.
		/// </summary>
		public override UserModel executingContext { get { return Session.current.RetrieveUser(userId); } set { userId = value.id; } }

		[SerializableField("userId", "アクションを実行するユーザ(肩代わり)")]
		protected XorInt m_userId;
		// added before "Execute". This value identifies Session.
		[SerializableField("_sh", "セッションのid")]
		[Optional]
		public string sessionHash;
		// added before "Execute". This value identifies Session disregarding the time changes by sleep.
		[Optional, SerializableField("_ssh", "スリープを考慮したセッションのハッシュ")]
		public string sleepSessionHash;
		[Optional, SerializableField("_ac", "アクションのカウント")]
		public int actionCount;

		/// <summary>
		/// Debug mark: set while the UI is held for this action, after it came from the server.
		/// </summary>
		public bool _debugIsActionExecutionRequestedInInterLevel;

		public System.DateTime time { get { return this.m_time; } }
		[SerializableField("time", "アクションが再生されるべき時刻")]
		protected System.DateTime m_time;

		[SerializableField("sequence"), Optional, DontSerialize]
		protected XorInt seqId;
		public int sequenceId { get { return seqId; } }

		protected Session currentSession { get { return Session.current; } }

		[SerializableField("reserves", "このアクションが生成する予約データ"), Optional, OverwriteField]
		protected List<Reservation> m_reservations = new List<Reservation>();

		public override string ToString()
		{
			return string.Format(
				"{0}#{1}.{2}",
				this.GetType(),
				seqId,
				hash
			);
		}

		[Optional, OverwriteField, SerializableField("_messages", "PvPのイベントメッセージ")]
		protected string[] m_eventMessages;
		[Optional, SerializableField("_se", "PvPのイベントメッセージに紐づくサウンド"), OverwriteField]
		protected string m_eventSoundEffect;

		/// <summary>
		/// False whenever the executor declines to manage users; otherwise true only for the user
		/// whose id matches this action's self.
		/// </summary>
		public bool IsManageable(UserModel user)
		{
			if ((null != m_executor) && m_executor.DontManageUser()) { return false; }
			return user.id == this.self.id;
		}

		protected virtual bool ShouldLock()
		{
			return (null != m_executor) && m_executor.ShouldLock();
		}

		/// <summary>
		/// Every lockable that Lock actually locks is recorded here, so UnlockAll can release it in
		/// Finish.
		/// </summary>
		private LinkedList<ILockable> m_locks = new LinkedList<ILockable>();

		[Optional, SerializableField("diffCoin", "アクション(のPrepare)によって増減したコイン")]
		protected int m_diffCoin;
		[Optional, SerializableField("diffDevelopmentPoint", "アクション(のPrepare)によって増減したDP")]
		protected int m_diffDevelopmentPoint;

		public override void SyncImpl(UserModel user)
		{
			ActionSender.Instance.RequestSend(this, user);
		}

		public bool IsLocked(ILockable lockable)
		{
			return LockExtensions.IsLocked(lockable);
		}
		protected void Lock<T>(IEnumerable<T> lockables) where T : ILockable
		{
			if (lockables == null) { return; }
			foreach (var lockable in lockables)
			{
				Lock(lockable);
			}
		}
		protected void Lock(ILockable lockable)
		{
			if (lockable == null) { return; }
			// Without an executor, or with one that declines locking, nothing is locked or
			// recorded.
			if (ShouldLock())
			{
				LockExtensions.Lock(lockable);
				this.m_locks.AddLast(lockable);
			}
		}
		protected void Unlock(ILockable lockable)
		{
			if (ShouldLock())
			{
				// LinkedList.Remove drops only the first matching entry, so a lockable locked
				// twice stays recorded once.
				this.m_locks.Remove(lockable);
				LockExtensions.Unlock(lockable);
			}
		}
		protected void UnlockAll()
		{
			// Unlocks every recorded item, whatever ShouldLock answers now.
			foreach (var lockable in m_locks)
			{
				LockExtensions.Unlock(lockable);
			}
			m_locks.Clear();
		}

		public string Inspect()
		{
			var b = new StringBuilder();
			b.AppendFormat("{0} (", this.GetType().ToString());
			// GetFields does not return private fields declared in base classes, and
			// FlattenHierarchy affects only static members. The list therefore holds this type's
			// own fields plus inherited public and protected ones.
			foreach (var field in this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
			{
				b.AppendFormat("{0} = {1}, ", field.Name, field.GetValue(this));
			}
			b.Append(")");
			return b.ToString();
		}

		public void AttachReservation(UserModel context)
		{
			// Remote actions add nothing here, so only the reservations already in their
			// serialized "reserves" list apply to them.
			if (isRemoteAction) return;
			AttachReservationImpl(context);
		}

		public virtual void AttachReservationImpl(UserModel context) { }

		protected void AddReservation(Reservation reservation)
		{
			m_reservations.Add(reservation);
		}

		public override bool Prepare(UserModel context)
		{
			// The differences include changes made while attaching reservations; for example, coin
			// going from 500 to 380 stores -120.
			var coinBefore = context.coin;
			var developmentPointBefore = context.developmentPoint;
			AttachReservation(context);
			var ret = base.Prepare(context);
			m_diffCoin = context.coin - coinBefore;
			m_diffDevelopmentPoint = context.developmentPoint - developmentPointBefore;
			return ret;
		}

		public override bool Finish(UserModel context)
		{
			bool ret = false;
			try
			{
				// Set before FinishImpl runs, so it stays true even if FinishImpl throws.
				this.finished = true;
				ret = this.FinishImpl(context);
				NotifyFinish();
				if (m_eventMessages != null && 0 < m_eventMessages.Length)
				{
					currentSession.user.Emit(UserModel.EventType.MULTI_EVENT_MESSAGE, new object[] { m_eventMessages, m_eventSoundEffect });
				}
			}
			finally
			{
				UnlockAll();
			}
			return ret;
		}

		public override void SuccessSync()
		{
			// The base SuccessSync runs unless the executor is a MultiPlayExecutor that is not a
			// SocialActionExecutor.
			if (m_executor is MultiPlayExecutor && !(m_executor is SocialActionExecutor))
				return;
			base.SuccessSync();
		}

		public override bool Execute(UserModel context)
		{
			var ret = false;
			
			// During execution, TimeProvider reads come from a provider built from the action's
			// own time, which wraps the previous default; the finally block removes it even if
			// execution throws.
			TimeProvider.SetDefaultProvider(new ManualTimeProvider(time, TimeProvider.defaultProvider));
			
			try
			{
				// アイテム回収
				CachedValueManager.defaultManager.Update();
				AcquireReservations();
				ret = base.Execute(context);
			}
			finally
			{
				// 何も起こらなくても、ちゃんと終わったらdirty.
				CachedValueManager.defaultManager.Update();
				TimeProvider.UnsetDefaultProvider();
			}
			return ret;
		}

		private void AcquireReservations()
		{
			foreach (var reserve in m_reservations)
			{
				Session.current.AcquireReservation(reserve);
			}
		}

		/// <summary>
		/// Collecting actions tolerate 1 and other actions 0; a CombinedAction takes the smallest
		/// value among its children.
		/// </summary>
		public virtual float GetDelayTolerance() { return (this.IsCollectingAction()) ? 1f : 0f; }

		public virtual PresidentAction Combine(PresidentAction other)
		{
			// The bundle takes this action's owner type and gets the session's current user as its
			// executing context.
			var action = new CombinedAction(this);
			action.Combine(other);
			action.executingContext = Session.current.user;
			return action;
		}

		public virtual bool IsCombinable(PresidentAction other)
		{
			if (this.IsCollectingAction() && other.IsCollectingAction() && (this.userId == other.userId)) { return true; }
			return false;
		}

		public virtual bool IsCollectingAction() { return false; }

		protected void ManipulateDeck(Action action)
		{
			try
			{
				// Exceptions from the delegate are caught and passed to
				// ExceptionDebugger.DetectUnsupportedException instead of leaving this method
				// directly.
				action.Invoke();
			}
			catch (Exception e)
			{
				ExceptionDebugger.DetectUnsupportedException(e);
			}
		}

		/// <summary>
		/// Both Gain and Lose check this, so in any multiplayer session development point stays
		/// unchanged for every user.
		/// </summary>
		private bool ShouldManipulateDevelopmentPoint()
		{
			// マルチプレイの相手は変更しない
			return !Session.current.isMulti;
		}

		protected void GainDevelopmentPoint(UserModel user, int point)
		{
			if (ShouldManipulateDevelopmentPoint())
				user.developmentPoint += point;
		}
		protected void LoseDevelopmentPoint(UserModel user, int point)
		{
			if (ShouldManipulateDevelopmentPoint())
				user.developmentPoint -= point;
		}

		string IHasHash.hash { get { return hash; } }
	}
}
