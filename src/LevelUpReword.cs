using System;
using System.Collections;
using UnityEngine;
using President;
using President.Models;

/// <summary>
/// One reward line of the level-up panel: its icon and count. Appear grows it in, Remove
/// shrinks it away; IsWaiting and IsRemove tell when each is over.
/// </summary>
public class LevelUpReword : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite m_icon;

	[SerializeField]
	private TextMesh m_count;

	public bool IsWaiting { get; private set; }

	public bool IsRemove { get; private set; }

	void Awake()
	{
		IsWaiting = true;
		IsRemove = true;
	}

	public void Setup(Reward reward)
	{
		if (m_icon != null)
		{
			m_icon.SetSprite(reward.GetIcon());
		}
		if (m_count != null)
		{
			m_count.SetText("x" + reward.GetAmount(Session.current.user));
		}
		transform.localScale = Vector3.zero;
	}

	public void Appear(float time, Action onComplete)
	{
		IsWaiting = false;
		gameObject.SetActive(true);
		StartCoroutine(Scale(0f, 1f, time, () => { IsWaiting = true; onComplete(); }));
	}

	public void Remove(float time, Action onComplete)
	{
		IsRemove = false;
		StartCoroutine(Scale(1f, 0f, time, () => { IsRemove = true; onComplete(); }));
	}

	IEnumerator Scale(float from, float to, float time, Action onComplete)
	{
		for (var t = 0f; t < time; t += Time.deltaTime)
		{
			transform.localScale = Vector3.one * Mathf.Lerp(from, to, t / time);
			yield return null;
		}
		transform.localScale = Vector3.one * to;
		onComplete();
	}
}
