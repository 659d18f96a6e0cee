using System;
using System.Collections;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A line of the area extension's frame: its texture scrolls along it at velocity.
	/// </summary>
	public class ExtendLine : MonoBehaviour
	{
		public Renderer targetRenderer;

		public float velocity;

		private float m_offset;

		void Update()
		{
			if (targetRenderer == null)
			{
				return;
			}
			m_offset = Mathf.Repeat(m_offset + velocity * Time.deltaTime, 1f);
			targetRenderer.material.mainTextureOffset = new Vector2(m_offset, 0f);
		}
	}

	/// <summary>
	/// The banner of the area extension: it stays up for m_duration seconds, then onEnd runs, and
	/// after it has gone out (m_outDuration) onComplete runs.
	/// </summary>
	public class ExtendProduction : MonoBehaviour
	{
		[SerializeField]
		private float m_duration = 3f;

		[SerializeField]
		private float m_outDuration = 1f;

		public void OnComplete(Action onEnd, Action onComplete)
		{
			StartCoroutine(Play(onEnd, onComplete));
		}

		IEnumerator Play(Action onEnd, Action onComplete)
		{
			yield return new WaitForSeconds(m_duration);
			onEnd();
			yield return new WaitForSeconds(m_outDuration);
			onComplete();
		}
	}
}
