using UnityEngine;
using System.Collections;

public class SpriteAnimation : MonoBehaviour
{
	[SerializeField] private tk2dSprite m_sprite;
	[SerializeField] private string[] m_spriteNames;
	[SerializeField] private float m_duration;

	private int m_progress;
	private Coroutine m_routine;

	private void Start ()
	{
		if (m_routine == null)
			m_routine = StartCoroutine(StartAnimation());
	}
	
	void OnEnable()
	{
		m_routine = StartCoroutine(StartAnimation());
	}

	/// <summary>
	/// Cycles through m_spriteNames forever, showing each for m_duration seconds and wrapping back
	/// to the first after the last.
	/// </summary>
	private IEnumerator StartAnimation()
	{
		while (true)
		{
			m_sprite.SetSprite(m_spriteNames[m_progress]);
			m_progress++;
			if (m_progress >= m_spriteNames.Length)
			{
				m_progress = 0;
			}
			yield return new WaitForSeconds(m_duration);
		}
	}
}
