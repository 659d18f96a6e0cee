/*
 * Buffers actions and sends them to the server in batches. RequestSend queues an action and
 * restarts the wait time. LateUpdate sends once no batch is in flight, no lock is held, any
 * awaited scene completion is queued and the wait has passed. Send packs following actions into
 * the first one's list, stamps session data and posts it. The response unlocks sending and marks
 * each action SuccessSync or FailSync. DiscardAll bumps m_context so late responses are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;
using President.Networking;

namespace President
{
	public class ActionSender : InjectableSingletonBehaviour<ActionSender, IActionSender>
		, IActionSender, ILockable
	{
		static Logger logger = new Logger("network.action");
		private Locker m_locker = new Locker().SetLabel("ActionSender");
		public Locker locker{ get { return m_locker; } }
		
		/// <summary>
		/// The time in seconds that must pass after the last enqueue before a send.
		/// </summary>
		[SerializeField] double m_timeToSend = 0.5;//when commanded before sunchrnozing over this diration
		[SerializeField] int m_maxBuffer = 20;
		
		Queue<PresidentAction> m_actions = new Queue<PresidentAction>();
		Locker m_processing = new Locker();
		
		double m_lastSendTime;

		bool isMultiPlay
		{
			get
			{
				return Session.current != null
					&& Session.current.executor is MultiPlayExecutor;
			}
		}


		int m_retryCount = 5;
		public int retryCount{ get { return m_retryCount; } set { m_retryCount = value; } }


		public bool isWorking
		{
			get{ return hasAction || m_processing.isLocked; }
		}
		
		public bool hasAction
		{
			get{ return m_actions.Count > 0; }
		}
		public PresidentAction nextAction
		{
			get{ return m_actions.Peek(); }
		}

		public void Flush()
		{
			// Zeroing the timestamp makes the elapsed check pass on the next LateUpdate.
			m_lastSendTime = 0;
		}

		int m_context = 0;
		public void DiscardAll()
		{
			// Callbacks already in flight compare against this value and return early.
			m_context++;
			m_actions.Clear();
			if(m_processing.isLocked) m_processing.Unlock();
		}

		public void RequestSend(PresidentAction action, UserModel user)
		{
			m_actions.Enqueue(action);
			// Each enqueue restarts the wait, so a steady stream holds the send until it pauses or
			// the queue exceeds m_maxBuffer.
			m_lastSendTime = Time.realtimeSinceStartup;

			if(action.GetType().GetAttribute<DontBufferAttribute>() != null)
			{
				Flush();
			}
		}

		Def<SceneDef>.Ref m_scene;
		float m_sceneSetAt;
		public void LockForComplete(SceneDef scene)
		{
			// Sending is held until a CompleteSceneAction for this scene is queued, or until
			// TryPurgeScene clears the scene after 10 seconds.
			m_scene = scene.Reference;
			m_sceneSetAt = Time.time;
		}

		float GetTimeToSend()
		{
			if(m_actions.Count > m_maxBuffer) return 0;
			if(isMultiPlay)
			{
				// In multiplay, the wait is the smallest delay tolerance among the queued actions.
				return m_actions.Select(x => x.GetDelayTolerance()).Min();
			}
			return (float)m_timeToSend;
		}


		bool ShouldSend()
		{
			if(m_processing.isLocked) return false;
			if(!hasAction) return false;
			if(Core.LockExtensions.IsLocked(this)) return false;

			if(m_scene != null)
			{
				var found = m_actions.OfType<CompleteSceneAction>().Any(x => x.scene.id == m_scene.id);
				if(!found) return false;
			}

			// The check uses <=, so a wait exactly equal to the limit still holds.
			if(Time.realtimeSinceStartup - m_lastSendTime <= GetTimeToSend()) return false;

			return true;
		}

		void TryPurgeScene()
		{
			if(m_scene != null && Time.time - m_sceneSetAt > 10f)
			{
				m_scene = null;
			}
		}

		void LateUpdate()
		{
			TryPurgeScene();
			if(ShouldSend())
			{
				// A send released by a scene lock packs with forceCombine.
				Send(m_scene != null);
				m_scene = null;
			}
		}

		void Send(bool forceCombine)
		{
			m_processing.Lock();
			PresidentAction action = m_actions.Dequeue();
			
			var actionList = new ActionListModel(action);
			var noPack = Session.current.executor.GetType() == typeof(MultiPlayExecutor) || Session.current.executor.GetType() == typeof(AttackActionExecutor);
			
			// Packing stops at the first action that cannot be packed, so actions keep their queue
			// order.
			while(hasAction && (actionList.IsPackable(nextAction, noPack) || forceCombine) && actionList.IsForcePackable(nextAction))
			{
				PresidentAction packAction = m_actions.Dequeue();
				var ret = actionList.Pack(packAction, forceCombine);
				if(ret != null)
				{
					Session.current.executor.ReportCombined(ret);
				}
			}
			
			foreach(var each in actionList.actions)
			{
				each.sessionHash = Session.current.sessionHash;
				each.sleepSessionHash = Session.current.sleepSessionHash;
				// Counts are taken in list order, one per action.
				each.actionCount = Session.current.AcquireCount();
				Session.current.dispatcher.SyncStarted(each);
			}

			SendAction(retryCount, 0, actionList);
		}
		
		bool SendAction(int retry, int delay, ActionListModel list)
		{
			// A retry count of 0 sends nothing and returns false.
			if(retry == 0) return false;

			var context = m_context;

			ExecuteActionBase request = Singleton<HttpManager>.Instance.GenSendAction(list, Session.current.multiAreaId);
			request.RequestWithRetry<None>((error, t, www) => {
				// A response that started before DiscardAll is dropped without unlocking or
				// notifying.
				if(context != m_context) return;

				// The lock is released before the actions are notified, so handlers can trigger
				// the next send.
				m_processing.Unlock();
				if(error.hasCriticalError)
				{
					foreach(var x in list.GetActions())
					{
						x.FailSync();
					}
					Core.SafeInvokeExtensions.SafeInvoke(OnError, error);
				}
				else
				{
					foreach(var x in list.GetActions())
					{
						x.SuccessSync();
					}
				}
			}, 3, 0, 30);
			return true;
		}
		
		
		public event System.Action<Error> OnError;
	}

	public class DontBufferAttribute : System.Attribute
	{
	}
}
