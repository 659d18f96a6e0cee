/*
 * Base for mob behaviors run by a MobStateHolder, which calls Enter, then Move each frame and Tap
 * on taps, then Leave when replaced.
 */
using UnityEngine;

namespace President.Grid{
		public abstract class MobState{
			
			private MobStateHolder m_holder;
			/// <summary>
			/// Reads through the holder, so it works only after Initialize.
			/// </summary>
			protected Mob mob{ get{ return m_holder.mob; } }
			
			public void Initialize (MobStateHolder holder) {
				m_holder = holder;
			}
			
			public virtual void Move(float delta){				
			
			}
			
			public virtual void Tap ()
			{}
			
			public virtual void Enter ()
			{}
			
			public virtual void Leave ()
			{}
			
			/// <summary>
			/// Replaces this state; code after the call in the same method still runs unless it
			/// returns.
			/// </summary>
			protected void ChangeState<TState>() where TState : MobState, new() {
				m_holder.ChangeState<TState>();
			}
	}
}
