/*
 * ProcessDevided spreads a nested enumerator over frames within a time budget.
 * StartCoroutineWithFinalizer runs an enumerator, then tells a callback how it ended.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace President
{
	internal static class MonoBehaviourExtensions
	{
		#region ProcessDevided

		public static YieldInstruction ProcessDevided(this MonoBehaviour behaviour, IEnumerator e, float timeout)
		{
			return behaviour.StartCoroutine(_ProcessDevided(e, timeout));
		}

		/// <summary>
		/// Walks nested enumerators on a stack, so a yielded IEnumerator runs inline. Other yielded
		/// values are not passed to Unity. It waits one frame on ForceYield or when the timer is no
		/// longer valid, then starts a fresh timer.
		/// </summary>
		private static IEnumerator _ProcessDevided(IEnumerator e, float timeout)
		{
			var timer = new DispatchingTimer(timeout, 1);
			var stack = new Stack<IEnumerator>();
			stack.Push(e);
			
			while (stack.Count > 0) {
				var top = stack.Peek();
				
				if (!top.MoveNext()) {
					stack.Pop();
				}
				else if (top.Current is IEnumerator) {
					stack.Push(top.Current as IEnumerator);
				}
				else if (top.Current is ForceYield) {
					yield return 0;
					timer = new DispatchingTimer(timeout, 1);
					continue;
				}
				
				if (!timer.IsValid) {
					yield return 0;
					timer = new DispatchingTimer(timeout, 1);
				}
			}
		}
		#endregion
	
		#region StartCoroutineWithFinalizer

		public static YieldInstruction StartCoroutineWithFinalizer(this MonoBehaviour behaviour, IEnumerator e, Action<Exception> finalizer)
		{
			return behaviour.StartCoroutine(_WithFinalizer(e, finalizer));
		}

		/// <summary>
		/// MoveNext has its own try because C# forbids yield return inside a try that has a catch.
		/// The finalizer gets the exception, or null on normal completion. It never runs if the
		/// coroutine is stopped early.
		/// </summary>
		private static IEnumerator _WithFinalizer(IEnumerator e, Action<Exception> finalizer)
		{
			Exception except = null;
			while (true) {
				try {
					if (!e.MoveNext()) break;	
				} catch (Exception ex) {
					ExceptionDebugger.DetectUnsupportedException(ex);
					except = ex;
					break;
				}
				
				yield return e.Current;
			}
			
			finalizer.SafeInvoke(except);
		}
		#endregion
	}

}
