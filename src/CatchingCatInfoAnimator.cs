using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slides the queued messages in one after another on its text mesh; Play starts the queue when
/// it is not already running.
/// </summary>
public class CatchingCatInfoAnimator : MonoBehaviour
{
	[SerializeField]
	private TextMesh m_text;

	[SerializeField]
	private float m_slideDistance = 200f;

	[SerializeField]
	private float m_slideTime = 0.3f;

	[SerializeField]
	private float m_showTime = 2f;

	private Queue<string> m_messages = new Queue<string>();
	private bool m_playing;

	public void Enqueue(string message)
	{
		m_messages.Enqueue(message);
	}

	public void Play()
	{
		if (!m_playing && m_text != null)
		{
			StartCoroutine(PlayMessages());
		}
	}

	IEnumerator PlayMessages()
	{
		m_playing = true;
		var origin = m_text.transform.localPosition;
		while (m_messages.Count > 0)
		{
			m_text.text = m_messages.Dequeue();
			for (var t = 0f; t < m_slideTime; t += Time.deltaTime)
			{
				m_text.transform.localPosition = origin + Vector3.right * m_slideDistance * (1f - t / m_slideTime);
				yield return null;
			}
			m_text.transform.localPosition = origin;
			yield return new WaitForSeconds(m_showTime);
		}
		m_text.text = string.Empty;
		m_playing = false;
	}
}
