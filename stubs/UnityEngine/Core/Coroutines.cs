// Stand-in for the Unity engine: what a coroutine can yield (YieldInstruction and its kinds, Coroutine, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine; yielding it waits until it ends. Stepped by the PlayerLoop.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal IEnumerator Root;
		internal string MethodName;
		internal object m_waitFor;
		internal float m_resumeAt;
		internal int m_waitFrame, m_waitPhase;
		internal bool m_done;
	}

	// Waits while keepWaiting is true: the loop steps it as a nested enumerator.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	// Work that ends later (scene loads, resource and bundle loads); a coroutine that yields it waits until isDone.
	public class AsyncOperation : YieldInstruction
	{
		bool m_isDone;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1f : 0f; } }

		internal void Complete()
		{
			if (m_isDone) return;
			m_isDone = true;
		}
	}
}
