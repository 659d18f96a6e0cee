/*
 * A small state machine. A manager implementing IHasStateHolder owns a StateHolder, and LState()
 * wraps the manager in a LightWeightStateManager. Its Enter creates the new state, sets its
 * manager, runs the initializer and passes it to the holder. Exceptions from EnterImpl or
 * LeaveImpl are logged rather than propagated. GetCurrentLState returns the holder's state cast to
 * LightWeightState<T>, or null when the state is another type.
 */
using System;
using UnityEngine;
using Core;

namespace President {
	public class LightWeightState {
		static Logger logger = new Logger("president.state");

		public StateHolder holder;

		public virtual void Enter() {
			try {
				EnterImpl();
			}
			catch (System.Exception e) {
				ExceptionDebugger.DetectUnsupportedException(e);
				logger.Error("{0}", e);
			}
		}

		public virtual void Leave() {
			try {
				LeaveImpl();
			}
			catch (System.Exception e) {
				ExceptionDebugger.DetectUnsupportedException(e);
				logger.Error("{0}", e);
			}
		}

		protected virtual void EnterImpl() {}
		protected virtual void LeaveImpl() {}
	}

	public abstract class LightWeightState<T> : LightWeightState where T : IHasStateHolder {

		public T manager;

		/// <summary>
		/// True only while this exact instance is the holder's current state, so a state that has
		/// been replaced can tell.
		/// </summary>
		protected bool isActiveState { get { return manager.GetCurrentLState() == this; } }

		public void Enter<STATE>() where STATE : LightWeightState<T>, new() {
			manager.LState().Enter<STATE>();
		}

		public void Enter<STATE>(Action<STATE> initializer) where STATE : LightWeightState<T>, new() {
			manager.LState().Enter<STATE>(initializer);
		}
	}

	public struct LightWeightStateManager<T> where T : IHasStateHolder {
		T m_manager;

		public LightWeightStateManager(T manager) {
			m_manager = manager;
		}

		public void Leave() {
			m_manager.GetStateHolder().Leave();
		}

		public STATE Enter<STATE>() where STATE : LightWeightState<T>, new() {
			return Enter<STATE>(x => { });
		}

		public STATE Enter<STATE>(Action<STATE> initializer) where STATE : LightWeightState<T>, new() {
			var nextState = new STATE();
			nextState.manager = m_manager;
			// The initializer runs before the holder receives the state, so the state is
			// configured by the time it is entered.
			initializer(nextState);
			var stateHolder = m_manager.GetStateHolder();
			stateHolder.Enter(nextState);

			return nextState;
		}
	}
}

namespace Core {
	static class LightWeightStateExtensions {

		public static President.LightWeightStateManager<T> LState<T>(this T manager) where T : President.IHasStateHolder {
			return new President.LightWeightStateManager<T>(manager);
		}

		public static President.LightWeightState<T> GetCurrentLState<T>(this T manager) where T : President.IHasStateHolder {
			return manager.GetStateHolder().state as President.LightWeightState<T>;
		}

	}
}
