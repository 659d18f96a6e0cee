using System;
using System.Collections;
using UnityEngine;

namespace President.Tweening
{
	/// <summary>
	/// How a tween repeats once it reaches its end.
	/// </summary>
	public enum LoopMode
	{
		NONE,
		LOOP,
		PINGPONG,
	}

	/// <summary>
	/// A tween run by a coroutine of its owner. Started at once by the Tween helpers that take
	/// their duration, or built up (Duration, Delay, Curve, OnUpdate...) and started by Invoke.
	/// The first value is given on the frame after the start, so settings made right after a
	/// start still count.
	/// </summary>
	public abstract class TweeningContext
	{
		/// <summary>
		/// An easing: the value between from and to at rate t (0 to 1).
		/// </summary>
		public delegate float Method(float from, float to, float t);

		protected readonly MonoBehaviour m_owner;
		protected float m_duration = 1f;
		protected float m_delay;
		protected int m_frameSkip;
		protected Method m_method = Methods.linear;
		protected LoopMode m_loop = LoopMode.NONE;
		private bool m_stopped;

		protected TweeningContext(MonoBehaviour owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// What a coroutine yields to wait for the end of the tween; null until it starts.
		/// </summary>
		public Coroutine instruction { get; private set; }

		public bool isPlaying { get; private set; }

		public void Stop()
		{
			m_stopped = true;
			isPlaying = false;
		}

		protected void Start()
		{
			m_stopped = false;
			isPlaying = true;
			instruction = m_owner.StartCoroutine(Run());
		}

		protected abstract void Apply(float rate);

		protected abstract void Complete();

		IEnumerator Run()
		{
			yield return null;
			var wait = 0f;
			while (wait < m_delay)
			{
				if (m_stopped || !m_owner) yield break;
				wait += Time.deltaTime;
				yield return null;
			}
			var forward = true;
			var elapsed = 0f;
			var frame = 0;
			while (true)
			{
				if (m_stopped || !m_owner) yield break;
				var t = m_duration <= 0f ? 1f : Mathf.Clamp01(elapsed / m_duration);
				var last = t >= 1f;
				if (last || m_frameSkip <= 0 || frame % (m_frameSkip + 1) == 0)
				{
					Apply(m_method(0f, 1f, forward ? t : 1f - t));
				}
				if (last)
				{
					if (m_loop == LoopMode.NONE) break;
					if (m_loop == LoopMode.PINGPONG) forward = !forward;
					elapsed = 0f;
				}
				frame++;
				yield return null;
				elapsed += Time.deltaTime;
			}
			isPlaying = false;
			Complete();
		}
	}

	/// <summary>
	/// A tween of a value of type T between from and to.
	/// </summary>
	public class TweeningContext<T> : TweeningContext
	{
		private T m_from;
		private T m_to;
		private readonly Func<T, T, float, T> m_lerp;
		private Action<T> m_onUpdate = x => { };
		private Action<TweeningContext<T>> m_onComplete = x => { };

		public TweeningContext(MonoBehaviour owner, T from, T to, Func<T, T, float, T> lerp) : base(owner)
		{
			m_from = from;
			m_to = to;
			m_lerp = lerp;
		}

		public TweeningContext<T> Value(T from, T to)
		{
			m_from = from;
			m_to = to;
			return this;
		}

		public TweeningContext<T> Duration(float duration)
		{
			m_duration = duration;
			return this;
		}

		public TweeningContext<T> Delay(float delay)
		{
			m_delay = delay;
			return this;
		}

		/// <summary>
		/// Gives a value only every (frames + 1)th frame, and always the last one.
		/// </summary>
		public TweeningContext<T> FrameSkip(int frames)
		{
			m_frameSkip = frames;
			return this;
		}

		public TweeningContext<T> Curve(Method method)
		{
			m_method = method;
			return this;
		}

		/// <summary>
		/// The rate at t is the curve's value at t.
		/// </summary>
		public TweeningContext<T> Curve(AnimationCurve curve)
		{
			m_method = (from, to, t) => from + (to - from) * curve.Evaluate(t);
			return this;
		}

		public TweeningContext<T> Loop(LoopMode loop)
		{
			m_loop = loop;
			return this;
		}

		public TweeningContext<T> OnUpdate(Action<T> onUpdate)
		{
			m_onUpdate += onUpdate;
			return this;
		}

		public TweeningContext<T> OnComplete(Action<TweeningContext<T>> onComplete)
		{
			m_onComplete += onComplete;
			return this;
		}

		public TweeningContext<T> Invoke()
		{
			Start();
			return this;
		}

		protected override void Apply(float rate)
		{
			m_onUpdate(m_lerp(m_from, m_to, rate));
		}

		protected override void Complete()
		{
			m_onComplete(this);
		}
	}

	public static class TweenExtensions
	{
		static float LerpUnclamped(float from, float to, float t)
		{
			return from + (to - from) * t;
		}

		/// <summary>
		/// A tween of a float or Vector2, to be given its values (Value), set up and started by
		/// Invoke.
		/// </summary>
		public static TweeningContext<T> Tween<T>(this MonoBehaviour owner)
		{
			object lerp = null;
			if (typeof(T) == typeof(float)) lerp = (Func<float, float, float, float>)LerpUnclamped;
			if (typeof(T) == typeof(Vector2)) lerp = (Func<Vector2, Vector2, float, Vector2>)Vector2.LerpUnclamped;
			if (lerp == null) throw new NotSupportedException(typeof(T).Name);
			return new TweeningContext<T>(owner, default(T), default(T), (Func<T, T, float, T>)lerp);
		}

		/// <summary>
		/// A tween from 0 to 1, to be set up and started by Invoke.
		/// </summary>
		public static TweeningContext<float> Tween01(this MonoBehaviour owner)
		{
			return new TweeningContext<float>(owner, 0f, 1f, LerpUnclamped);
		}

		public static TweeningContext<float> Tween01(this MonoBehaviour owner, float duration, Action<float> onUpdate)
		{
			return owner.Tween01(duration, onUpdate, Methods.linear);
		}

		public static TweeningContext<float> Tween01(this MonoBehaviour owner, float duration, Action<float> onUpdate, TweeningContext.Method method)
		{
			return owner.Tween01().Duration(duration).OnUpdate(onUpdate).Curve(method).Invoke();
		}

		public static TweeningContext<float> Tween01(this MonoBehaviour owner, float duration, Action<float> onUpdate, TweeningContext.Method method, Action<TweeningContext<float>> onComplete)
		{
			return owner.Tween01().Duration(duration).OnUpdate(onUpdate).Curve(method).OnComplete(onComplete).Invoke();
		}

		public static TweeningContext<float> Tween01(this MonoBehaviour owner, float duration, Action<float> onUpdate, TweeningContext.Method method, LoopMode loop)
		{
			return owner.Tween01().Duration(duration).OnUpdate(onUpdate).Curve(method).Loop(loop).Invoke();
		}

		public static TweeningContext<float> Tween(this MonoBehaviour owner, float from, float to, float duration, Action<float> onUpdate, TweeningContext.Method method)
		{
			return new TweeningContext<float>(owner, from, to, LerpUnclamped).Duration(duration).OnUpdate(onUpdate).Curve(method).Invoke();
		}
	}
}
