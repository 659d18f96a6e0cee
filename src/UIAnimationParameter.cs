using System;
using System.Collections.Generic;
using UnityEngine;
using President.Tweening;

/// <summary>
/// How a UI object moves and scales when it opens, closes or toggles: each part, when enabled,
/// goes from From to To (local values) in Time seconds with its ease.
/// </summary>
[Serializable]
public class UIAnimationParameter
{
	[Serializable]
	public class Part
	{
		public bool Enable;
		public Vector3 From;
		public Vector3 To;
		public float Time = 0.3f;
		public EaseType EaseType = EaseType.easeOutQuad;
	}

	public Part Move = new Part();

	public Part Scale = new Part { From = Vector3.one, To = Vector3.one };

	private readonly Dictionary<GameObject, List<TweeningContext>> m_playing = new Dictionary<GameObject, List<TweeningContext>>();

	/// <summary>
	/// Plays on target after delay, run by host (or by a behaviour of target). Immediate puts the
	/// end values at once; reverse plays from To to From.
	/// </summary>
	public void Play(GameObject target, float delay = 0f, bool immediate = false, bool reverse = false, MonoBehaviour host = null)
	{
		Stop(target);
		if (host == null || !host.isActiveAndEnabled)
		{
			host = target.GetComponent<MonoBehaviour>();
		}
		var contexts = new List<TweeningContext>();
		Play(Move, target, delay, immediate || host == null || !host.isActiveAndEnabled, reverse, host, contexts, (t, v) => t.localPosition = v);
		Play(Scale, target, delay, immediate || host == null || !host.isActiveAndEnabled, reverse, host, contexts, (t, v) => t.localScale = v);
		m_playing[target] = contexts;
	}

	public void Stop(GameObject target)
	{
		List<TweeningContext> contexts;
		if (m_playing.TryGetValue(target, out contexts))
		{
			contexts.ForEach(x => x.Stop());
			m_playing.Remove(target);
		}
	}

	static void Play(Part part, GameObject target, float delay, bool immediate, bool reverse, MonoBehaviour host, List<TweeningContext> contexts, Action<Transform, Vector3> apply)
	{
		if (part == null || !part.Enable)
		{
			return;
		}
		var from = reverse ? part.To : part.From;
		var to = reverse ? part.From : part.To;
		var transform = target.transform;
		if (immediate)
		{
			apply(transform, to);
			return;
		}
		apply(transform, from);
		contexts.Add(host.Tween01()
			.Duration(part.Time)
			.Delay(delay)
			.Curve(part.EaseType.ToMethod())
			.OnUpdate(x => apply(transform, Vector3.LerpUnclamped(from, to, x)))
			.Invoke());
	}
}
