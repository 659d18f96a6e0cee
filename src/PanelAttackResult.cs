using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result of an attack on a rival city (bound to AttackResultViewModel), with the stars won.
/// </summary>
public class PanelAttackResult : BasicPanel
{
	[SerializeField]
	protected List<GameObject> stars = new List<GameObject>();

	/// <summary>
	/// Lights the first count stars.
	/// </summary>
	public void SetStars(int count)
	{
		for (int i = 0; i < stars.Count; i++)
		{
			if (stars[i] != null) stars[i].SetActive(i < count);
		}
	}
}
