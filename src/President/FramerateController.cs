/*
 * Sets Application.targetFrameRate every frame from the most demanding state reported by
 * registered requesters. After demand drops, it steps down one level at a time. A forced FrameRate
 * overrides this permanently; otherwise the result is capped by SetMaxRate, which defaults to 30.
 */
namespace President
{
	using UnityEngine;
	using System.Linq;
	using System.Collections.Generic;
	/**
	 * @brief 注目度でフレームレートを切り替える.
	 */
	public class FramerateController : SingletonBehaviour<FramerateController>
	{
		/**
		 * @brief ステート.
		 */
		public enum State
		{
			SLEEP, // スリープ.
			NOT_ACTIVE, // 非アクティブ.
			KEEP_ACTIVE, // アクティブ維持中.
			ACTIVE, // アクティブ.
			HANDLING_USER_INPUT, // ユーザー入力処理中
			
		}

		const float HandlingUserInputDuration = 0.5f;
		const float KeepActiveDuration = 3.0f;
		const float NotActiveDuration = 20.0f;

		protected void Awake()
		{
			m_lastKeepOrUpgrade = Time.realtimeSinceStartup;
		}
		
		public	void	Register( IFramerateRequester requester )
		{
			m_requesters.Add( requester );
		}

		public	void	Unregister( IFramerateRequester requester )
		{
			m_requesters.Remove( requester );
		}
		
		/**
		 * @brief 強制的にフレームレートを設定する。オフにはできません(以後ずっと指定のフレームレート）.
		 */
		public int FrameRate { set{ m_framerate = value; } }
		
		public	void	SetMaxRate( float maxRate )
		{
			m_maxRate = maxRate;
		}
		
		protected void LateUpdate() {

			if (m_framerate != null)
			{
				Application.targetFrameRate = m_framerate.Value;
			}
			else
			{
				float now = Time.realtimeSinceStartup;

				// State values rise with demand, from SLEEP at 0 to HANDLING_USER_INPUT at 4, so
				// the maximum integer is the most demanding request.
				State curState = (State)m_requesters.Select (x => (int)x.GetRate ()).MaxOrDefault (x => x);
				// An equal or higher request is applied at once and restarts the hold timer. A
				// lower request drops the state one step at a time, and never below the request.
				if (m_lastRate <= curState) {
					m_lastRate = curState;
					m_lastKeepOrUpgrade = now;
				} else {
					// The timer is not reset on a step down. For example, if input stops at time
					// 0, the state becomes ACTIVE after 0.5 s, KEEP_ACTIVE on the next frame,
					// NOT_ACTIVE (15 fps) after 3 s and SLEEP (10 fps) after 20 s.
					float keepTimeSpan = now - m_lastKeepOrUpgrade;
					if (m_lastRate == State.HANDLING_USER_INPUT && keepTimeSpan > HandlingUserInputDuration ) {
						m_lastRate = State.ACTIVE;
					} else if (m_lastRate == State.ACTIVE) {
						m_lastRate = State.KEEP_ACTIVE;
					} else if (m_lastRate == State.KEEP_ACTIVE && keepTimeSpan > KeepActiveDuration) {
						m_lastRate = State.NOT_ACTIVE;
					} else if (m_lastRate == State.NOT_ACTIVE && keepTimeSpan > NotActiveDuration) {
						m_lastRate = State.SLEEP;
					}
				}

				// The cap applies to the mapped value; a maximum rate of 20 turns ACTIVE's 30 into
				// 20.
				Application.targetFrameRate = (int)Mathf.Min (GetRateValue (m_lastRate), m_maxRate);
			}
		}
		
		public State state
		{
			get{
				return m_lastRate;
			}
		}

		/// <summary>
		/// The three highest states all give 30; a value outside the enum throws.
		/// </summary>
		protected	float	GetRateValue( State state )
		{
			switch( state ){

			case State.HANDLING_USER_INPUT:
			return 30.0f;
			case State.KEEP_ACTIVE: // 上げられる時はとりあえず30fps
			case State.ACTIVE:
			return 30.0f;
			case State.NOT_ACTIVE:
				return 15.0f;
			case State.SLEEP:
				return 10.0f;
			}

			throw new System.InvalidOperationException();
		}

		List<IFramerateRequester>	m_requesters = new List<IFramerateRequester>();

		private float m_lastKeepOrUpgrade;

		State m_lastRate = State.ACTIVE;
		private System.Nullable<int> m_framerate;
		float m_maxRate = 30.0f;
	}
}
