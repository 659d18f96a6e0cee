using UnityEngine;
using System;

namespace President
{
	internal static partial class StateExtensions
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
	}
}
