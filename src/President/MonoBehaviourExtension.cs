/*
 * Coroutine helpers. ProcessDevided runs a tree of nested enumerators inside one coroutine and
 * takes as many steps as the timeout timer allows before waiting a frame. A yielded IEnumerator is
 * run as a child, and a ForceYield ends the frame at once. StartCoroutineWithFinalizer passes each
 * yielded value on, then calls the finalizer with the exception thrown or null.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President
{
	public class ForceYield
	{
	}
}
namespace Core
{
	using President;

	static class CoroutineExtensions
	{
		public static YieldInstruction ProcessDevided(this MonoBehaviour behaviour, IEnumerator e, float timeout)
		{
			return behaviour.StartCoroutine(_ProcessDevided(e, timeout));
		}
		private static IEnumerator _ProcessDevided(IEnumerator e, float timeout)
		{
			var timer = new DispatchingTimer(timeout);

			var eStack = new Stack<IEnumerator>();

			eStack.Push(e);

			while (eStack.Count > 0)
			{
				// The stack runs depth first. When a child finishes and is popped, its parent
				// resumes with its next step.
				var top = eStack.Peek();

				if (top.MoveNext() == false)
				{
					eStack.Pop();
				}
				else if (top.Current is IEnumerator)
				{
					// The child is only pushed here, and its first step runs on the next pass. Any
					// other yielded value, such as null, is ignored and causes no wait.
					eStack.Push((IEnumerator)top.Current);
				}
				else if (top.Current is ForceYield)
				{
					yield return 0;
					timer = new DispatchingTimer(timeout);
					// The timer was just renewed, so the timeout check below is skipped.
					continue;
				}

				if (!timer.IsValid)
				{
					yield return 0;
					timer = new DispatchingTimer(timeout);
				}
			}
		}

		public static YieldInstruction StartCoroutineWithFinalizer(this MonoBehaviour behaviour, IEnumerator e, Action<Exception> finalizer)
		{
			return behaviour.StartCoroutine(_WithFinalizer(e, finalizer));
		}
		private static IEnumerator _WithFinalizer(IEnumerator e, Action<Exception> finalizer)
		{
			Exception x = null;

			while (true)
			{
				bool r;

				try
				{
					r = e.MoveNext();
				}
				catch (Exception ex)
				{
					ExceptionDebugger.DetectUnsupportedException(ex);

					x = ex;
					break;
				}

				if (!r)
				{
					break;
				}

				// The yield sits outside the try because C# does not allow yield return inside a
				// try that has a catch.
				yield return e.Current;
			}

			// Runs once, whether the enumerator ended normally (x is null) or threw. The exception
			// is handed over and not rethrown.
			finalizer.SafeInvoke(x);
		}
	}
}
