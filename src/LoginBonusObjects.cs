using System;
using System.Collections;
using UnityEngine;
using President;
using President.Models;

/// <summary>
/// A thing standing on the login bonus panel's round ground (tree, weed, cloud, building...).
/// Its place is a position rate, one step per day, turned devidedDegree degrees around the
/// ground's centre per step away from basePositionRate, the step the panel shows in the middle.
/// </summary>
public class LoginBonusObject : MonoBehaviour
{
	public static float basePositionRate;

	public static float devidedDegree = 15f;

	[SerializeField]
	protected float m_radius = 600f;

	[SerializeField]
	protected tk2dBaseSprite m_sprite;

	protected Vector3 m_scale = Vector3.one;

	public float positionRate;

	public float height;

	public float depth;

	public tk2dBaseSprite Sprite
	{
		get { return m_sprite ?? (m_sprite = GetComponentInChildren<tk2dBaseSprite>()); }
	}

	public void Setup(float positionRate, float height, Vector3 scale)
	{
		this.positionRate = positionRate;
		this.height = height;
		m_scale = scale;
		transform.localScale = scale;
		UpdatePosition();
	}

	protected virtual void Update()
	{
		UpdatePosition();
	}

	void UpdatePosition()
	{
		var degree = (positionRate - basePositionRate) * devidedDegree;
		var rad = degree * Mathf.Deg2Rad;
		var r = m_radius + height;
		transform.localPosition = new Vector3(Mathf.Sin(rad) * r, Mathf.Cos(rad) * r - m_radius, depth);
		transform.localRotation = Quaternion.Euler(0f, 0f, -degree);
	}

	/// <summary>
	/// Grows the object in from nothing (0) to its size (1); iTween calls it by name.
	/// </summary>
	protected void OnUpdateAppear(float value)
	{
		transform.localScale = m_scale * value;
	}
}

/// <summary>
/// A cloud of the login bonus panel's sky.
/// </summary>
public class LoginBonusCloud : LoginBonusObject
{
}

/// <summary>
/// The board that shows the login bonus round.
/// </summary>
public class LoginBonusRoundBoard : LoginBonusObject
{
	[SerializeField]
	private TextMesh m_roundText;

	public void Setup(int round, float positionRate, float height, Vector3 scale)
	{
		Setup(positionRate, height, scale);
		if (m_roundText != null)
		{
			m_roundText.SetText(round.ToString());
		}
	}
}

/// <summary>
/// The present box of one day: its day, the icon of its reward, closed until its day comes.
/// </summary>
public class LoginBonusPresentBox : LoginBonusObject
{
	[SerializeField]
	private TextMesh m_dayText;

	[SerializeField]
	private tk2dSprite m_icon;

	[SerializeField]
	private GameObject m_closed;

	[SerializeField]
	private GameObject m_opened;

	[SerializeField]
	private float m_openDuration = 1f;

	public GameObject effectRoot;

	public void Setup(bool opened, int day, LoginBonusModel.Bonus bonus, float positionRate)
	{
		Setup(positionRate, 0f, Vector3.one);
		if (m_dayText != null)
		{
			m_dayText.SetText(day.ToString());
		}
		if (m_icon != null && bonus != null && bonus.reward != null)
		{
			m_icon.SetSprite(bonus.reward.GetIcon());
		}
		SetOpened(opened);
		if (effectRoot == null)
		{
			effectRoot = gameObject;
		}
	}

	/// <summary>
	/// Opens the box: onOpen when it opens, onComplete once its opening is over.
	/// </summary>
	public void PlayOpen(Action onOpen, Action onComplete)
	{
		StartCoroutine(Open(onOpen, onComplete));
	}

	IEnumerator Open(Action onOpen, Action onComplete)
	{
		SetOpened(true);
		onOpen();
		yield return new WaitForSeconds(m_openDuration);
		onComplete();
	}

	void SetOpened(bool opened)
	{
		if (m_closed != null) m_closed.SetActive(!opened);
		if (m_opened != null) m_opened.SetActive(opened);
	}
}
