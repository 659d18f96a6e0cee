using System;
using UnityEngine;

/// <summary>
/// Shown when the owner comes back to a city that was attacked: the owner's return is played,
/// and OnAnimationEnd tells the state that the result can follow.
/// </summary>
public class PanelAttackOwnerLogin : BasicPanel
{
	[SerializeField]
	protected float animationTime = 2.0f;

	public event Action OnAnimationEnd = () => { };

	protected override void OnPanelShowed()
	{
		base.OnPanelShowed();
		StartCoroutine(WaitAnimation());
	}

	System.Collections.IEnumerator WaitAnimation()
	{
		yield return new WaitForSeconds(animationTime);
		OnAnimationEnd();
	}
}
