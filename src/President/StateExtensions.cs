using UnityEngine;
using System;
using President;

namespace Core
{
	internal static partial class StateMachineExtensions
	{
		private static Logger logger = new Logger("president.state");

		public static StateManager<T> State<T>(this T manager) where T : MonoBehaviour
		{
			return new StateManager<T>(manager);
		}

		/// <summary>
		/// The current state is left first, so only one state runs at a time. The initializer runs
		/// before Enter so that Enter sees the configured values.
		/// </summary>
		public static STATE EnterImpl<STATE, T>(this T manager, Action<STATE> initializer) where STATE : State<T> where T : MonoBehaviour
		{
			manager.LeaveImpl();
			var state = manager.GetComponent<STATE>();
			state = manager.gameObject.AddComponent<STATE>();
			state.enabled = true;

			initializer(state);

			state.Enter();
			return state;
		}

		/// <summary>
		/// The state now running on the manager's object: its enabled State&lt;T&gt; component, or
		/// null.
		/// </summary>
		public static State<T> GetCurrentState<T>(this T manager) where T : MonoBehaviour
		{
			foreach (var state in manager.GetComponents<State<T>>())
			{
				if (state != null && state.enabled)
					return state;
			}
			return null;
		}

		/// <summary>
		/// Leaves the current state and disables it; a [DestroyableState] state is also destroyed.
		/// </summary>
		public static void LeaveImpl<T>(this T manager) where T : MonoBehaviour
		{
			var state = manager.GetCurrentState();
			if (state == null)
				return;
			state.Leave();
			state.enabled = false;
			if (state.GetType().IsDefined(typeof(DestroyableStateAttribute), true))
				UnityEngine.Object.Destroy(state);
		}
	}
}
