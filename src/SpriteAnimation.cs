using UnityEngine;
using System.Collections;

public class SpriteAnimation : MonoBehaviour
{
	[SerializeField] private tk2dSprite m_sprite;
	[SerializeField] private string[] m_spriteNames;
	[SerializeField] private float m_duration;

	private int m_progress;

	// OnEnable runs on the first activation and on each reactivation, so it alone starts the
	// animation; starting it from Start too would run a second loop.
	void OnEnable()
	{
		StartCoroutine(StartAnimation());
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
