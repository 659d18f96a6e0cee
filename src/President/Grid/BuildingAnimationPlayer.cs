using System;
using System.Collections;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Plays a building's little moves: a named clip of its Animation, or a squash of its
	/// transform when it is selected, bought, lifted or dropped.
	/// </summary>
	public class BuildingAnimationPlayer : BuildingHandler
	{
		[Serializable]
		public class Params
		{
		}

		Vector3 m_baseScale = Vector3.one;
		bool m_playing;

		public void Play(string clip)
		{
			var anim = GetComponent<Animation>();
			if (anim)
			{
				anim.Play(clip);
			}
		}

		public void PlaySelectAnimation()
		{
			StartCoroutine(Squash(0.2f, 0.1f));
		}

		public IEnumerator PlayBuyAnimation()
		{
			return Squash(0.4f, 0.2f);
		}

		public void PlayLiftUpAnimation()
		{
			StartCoroutine(Squash(0.2f, -0.05f));
		}

		public void PlayDropOnStoreAnimation()
		{
			StartCoroutine(Squash(0.3f, 0.15f));
		}

		/// <summary>
		/// A small bounce when the building's stored items reach a new level.
		/// </summary>
		public void PlayStoreItemAnimation()
		{
			StartCoroutine(Squash(0.2f, 0.05f));
		}

		/// <summary>
		/// A small bounce when collected coins or items land on the building.
		/// </summary>
		public void PlayCollectItemAnimation()
		{
			StartCoroutine(Squash(0.2f, 0.05f));
		}

		/// <summary>
		/// Scales the building by 1 + amount * sin(pi t / duration), back to its own scale at the end.
		/// </summary>
		IEnumerator Squash(float duration, float amount)
		{
			if (!m_playing)
			{
				m_baseScale = transform.localScale;
			}
			m_playing = true;
			for (var t = 0f; t < duration; t += Time.deltaTime)
			{
				var s = 1f + amount * Mathf.Sin(Mathf.PI * t / duration);
				transform.localScale = new Vector3(m_baseScale.x * s, m_baseScale.y / s, m_baseScale.z);
				yield return null;
			}
			transform.localScale = m_baseScale;
			m_playing = false;
		}

		protected override void OnReleaseImpl()
		{
			if (m_playing)
			{
				StopAllCoroutines();
				transform.localScale = m_baseScale;
				m_playing = false;
			}
		}
	}
}
