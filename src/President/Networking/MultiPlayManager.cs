/*
 * Owns the multiplayer connection as a singleton driven by a state machine. The current state
 * supplies the MsgStream and reports whether it is working. Use starts a connection, and the Join
 * methods request a room through an API and then wait for the matching join message on the stream.
 * On each Update while the state is working, received messages go to OnReceiveMsg and then queued
 * outgoing messages are sent. Release returns to the initial state.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using President.Models;
using President.Models.Apis;
using President.Networking.MultiPlayManagerStates;

namespace President.Networking
{
	public class MultiPlayManager : SingletonBehaviour<MultiPlayManager>, IMultiPlayManager
	{
		/// <summary>
		/// Seconds JoinAndWait waits for a join reply, counted in scaled frame time.
		/// </summary>
		private const float TIME_OUT_TIME = 15.0f;
		private static Logger logger = new Logger ("networking");
		public enum Usage
		{
			MULTI = 1,
			FRIEND = 2,
			MATCHMAKE = 3,
			ATTACK = 4,
		}
		
		public const int MULTI_MAX_PLAYER_NUM = 6;
		
		public event Action<Msg> OnReceiveMsg = x => {
		};
		public event Action OnReconnect {
			add {
				m_reconnect += value;
			}
			remove {
				m_reconnect -= value;
			}
		}
		public event Action<Error> OnError;

		public static IMultiPlayManager I {
			get {
				return SingletonBehaviour<MultiPlayManager>.Instance;
			}
		}

		public bool isReady {
			get {
				return state.isWorking;
			}
		}

		public MultiPlayManager.Usage usage {
			get;
			private set;
		}

		public MsgSettingModel setting {
			get;
			set;
		}

		public bool joined {
			get {
				return m_joinApiGenerator != null;
			}
		}

		public int targetUserId {
			get;
			set;
		}

		public int targetUserAreaId {
			get;
			set;
		}

		public int multiAreaId {
			get;
			set;
		}

		private MsgStream stream {
			get {
				return state.stream;
			}
		}
		
		private Base state {
			get {
				return StateMachineExtensions.GetCurrentState (this) as Base;
			}
		}

		private Queue<Msg> m_outBounds = new Queue<Msg> ();
		private bool m_loggedIn = false;
		private Action m_reconnect = null;
		/// <summary>
		/// Remembers how the last join request was built so Rejoin can issue the same request
		/// again. Use clears it, which also makes joined false.
		/// </summary>
		private Func<Api> m_joinApiGenerator = null;

		private void Awake ()
		{
			StateMachineExtensions.State (this).Enter<InitialState> ();
		}

		public void Use (MultiPlayManager.Usage usage, Action<Error> onConnected)
		{
			// Cancels the current state's work before the join info is reset and a new connection
			// starts.
			state.SetCancel ();
			m_joinApiGenerator = null;
			this.usage = usage;
			StateMachineExtensions.State (this).Enter<ConnectingState> (s => {
				s.Setup (onConnected, false);
			});
		}

		public void JoinMulti (Action<Error, JoinMultiMsg> callback)
		{			
			m_joinApiGenerator = () => new Models.Apis.JoinMulti (multiAreaId);
			StartCoroutine (JoinAndWait (m_joinApiGenerator (), callback));
		}

		public void JoinSocial (int userId, bool needNpc, Action<Error, JoinSocialMsg> callback)
		{
			m_joinApiGenerator = () => new Models.Apis.JoinSocial (userId, needNpc);
			StartCoroutine (JoinAndWait (m_joinApiGenerator (), callback));
		}

		public void JoinAttack (int userId, Action<Error, JoinAttackMsg> callback)
		{
			m_joinApiGenerator = () => new Models.Apis.JoinAttack (userId);
			StartCoroutine (JoinAndWait (m_joinApiGenerator (), callback));
		}

		/// <summary>
		/// Must follow one of the Join methods, because it calls the stored generator.
		/// </summary>
		public void Rejoin (Action<Error, JoinMsg> callback)
		{
			StartCoroutine (JoinAndWait (m_joinApiGenerator (), callback));
		}

		private IEnumerator JoinAndWait<T> (Api api, Action<Error, T> callback) where T : Msg
		{
			Error err = null;
			T joinSuccess = default(T);

			Action<Msg> wait = msg => msg.Dispatch<T> (m => joinSuccess = m);
			OnReceiveMsg += wait;
			
			api.Request ((e, r) => {
				if (e.hasError) {
					err = e;
				}
			});
			
			float elapsedTime = 0.0f;
			
			// Polls once per frame. The loop ends on an API error, on a message of type T arriving
			// through OnReceiveMsg, or after 15 seconds, which reports
			// FailedToCreateWebSocketConnection.
			while (err == null && joinSuccess == null && elapsedTime < TIME_OUT_TIME) {
				elapsedTime += Time.deltaTime;
				
				yield return 0;
			}

			// Unsubscribes before calling back, so a later join message is not caught by this
			// wait.
			OnReceiveMsg -= wait;
			
			if (err != null) {
				callback (err, null);
			} else if (joinSuccess == null) {
				callback(Error.FailedToCreateWebSocketConnection, null);
			} else {
				callback (Error.None, joinSuccess);
			}
		}
		
		public void Release ()
		{
			Release (true);
		}
		
		public void Release (bool cancel)
		{
			if (cancel) {
				state.SetCancel ();
			}
			if (!(state is InitialState)) {
				StateMachineExtensions.State (this).Enter<InitialState> ();
			}
		}
		
		public void Send (Msg msg)
		{
			// Only queues the message. Nothing is sent until Update flushes the queue while the
			// state is working.
			m_outBounds.Enqueue (msg);
		}
		
		private void OnConnected ()
		{
		}
		
		public void Reconnected ()
		{
			m_reconnect.SafeInvoke ();
		}
		
		public void ProcessInBounds ()
		{
			STuple<bool, Msg> item;
			// Stops at the first null message, which means either an empty queue or a close
			// marker. A marker is consumed, so any messages behind it wait for the next call.
			while (stream != null && (item = stream.Read ()).second != null) {			
				OnReceiveMsg.Invoke (item.second);
			}
		}
		
		public void ProcessOutBounds ()
		{
			while (m_outBounds.Any ()) {
				stream.Send (m_outBounds.Dequeue ());
			}
		}

		public void Clear ()
		{
			m_outBounds.Clear ();
		}
		
		void Update ()
		{
			if (state.isWorking) {
				ProcessInBounds ();
				ProcessOutBounds ();
			}
		}

		public void DetectError (Error e)
		{
			OnError.SafeInvoke (e);
		}
	}
}
