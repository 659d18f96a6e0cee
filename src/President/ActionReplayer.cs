/*
 * Moves the replay clock from its current time toward a point at the given fraction of the
 * recorded span, easing over the given duration, and dispatches each queued action as the clock
 * passes its timestamp.
 */
namespace President
{
	using President.Models;
	using President.Networking;
	using System;
	using System.Collections;
	using UnityEngine;

	internal partial class ActionReplayer
	{
		IEnumerator SeekCoroutine(float rate, float duration)
		{
			var start = current;
			var target = startAt + TimeSpanExtensions.Mul(endAt - startAt, rate);
			var distance = target - current;
			double elapsed = 0d;
			yield return 0;

			while (m_actions.Count > 0 && elapsed < duration)
			{
				while (m_actions.Count > 0 && m_actions.Peek().time <= current)
				{
					var action = m_actions.Dequeue();
					try
					{
						(Session.current.executor as PseudoExecutor).Dispatch((ActionBase<UserModel>)action);
					}
					catch (Exception e)
					{
						logger.Error("{0}", e);
					}
				}

				elapsed += Time.deltaTime * speed;
				// Progress is elapsed / duration, so a higher speed finishes sooner; the loop
				// stops when the queue empties or progress reaches 1, and easeOutQuint covers most
				// of the distance early.
				float offset = Tweening.Methods.easeOutQuint(0f, (float)distance.TotalMilliseconds, (float)(elapsed / duration));
				current = start + TimeSpan.FromMilliseconds(offset);
				yield return 0;
			}
		}
	}
}
