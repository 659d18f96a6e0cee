using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the one-shot effects named by Effects at a world position: the prefab of the effect
/// (m_prefabs, indexed by the Effects value) appears after the delay and is removed after
/// m_lifeTime seconds; onComplete runs once the effect has appeared. An effect with no prefab
/// shows nothing but still completes.
/// </summary>
public class EffectController : Singleton<EffectController>
{
	[SerializeField]
	private GameObject[] m_prefabs;

	[SerializeField]
	private float m_lifeTime = 3f;

	public void Show(Effects effect, Vector3 pos, float delay, Action onComplete)
	{
		StartCoroutine(ShowImpl(effect, pos, delay, onComplete));
	}

	private IEnumerator ShowImpl(Effects effect, Vector3 pos, float delay, Action onComplete)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		var index = (int)effect;
		if (m_prefabs != null && index < m_prefabs.Length && m_prefabs[index] != null)
		{
			var instance = Instantiate(m_prefabs[index], pos, Quaternion.identity);
			Destroy(instance, m_lifeTime);
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
