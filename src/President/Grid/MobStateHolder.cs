/*
 * Component that holds a mob's current state, forwards frame updates and taps to it and swaps
 * states on request.
 */
using UnityEngine;

namespace President.Grid{
	public abstract class MobStateHolder : MonoBehaviour {
		
		private MobState m_state;
		public MobState currentState { get { return m_state; } }
		
		public abstract Mob mob { get; }
		
		
		/// <summary>
		/// A new instance is built on each change, so state fields such as timers always start
		/// fresh.
		/// </summary>
		public void ChangeState<TState>() where TState : MobState, new() {
			if (m_state != null) {
				m_state.Leave();
			}
			
			TState nextState = new TState();
			m_state = nextState;
			
			// Must come before Enter, since Enter reaches the mob through the holder.
			m_state.Initialize( this );
			
			m_state.Enter();
		}
		/// <summary>
		/// Both forwarders do nothing until a first state has been set.
		/// </summary>
		protected void Move(float delta){
			if (m_state != null) {
				m_state.Move(delta);
			}
		}
		protected void Tap ()
		{
			if (m_state != null){
				m_state.Tap();
			}	
		}
		
	}
}
