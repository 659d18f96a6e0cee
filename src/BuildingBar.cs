/*
 * Shows a countdown bar for a building. LateUpdate turns Progress's remaining time into text and
 * writes it to every label, and it stops once IsComplete is set. The type and compType setters
 * leave active only the icon whose array index equals the enum's integer value. Complete and Reset
 * set IsComplete and swap between the completion icon and the progress bar.
 */
using System;
using UnityEngine;

public class BuildingBar : MonoBehaviour
{
	public ProgressBar Progress;

	public Button CompleteButton;

	public tk2dSprite IconSprite;

	public GameObject ProgressBar;

	public GameObject CompleteIcon;

	public tk2dTextMesh[] Labels;

	public bool IsComplete;

	public tk2dSprite[] CompleteIconSprites;

	public GameObject[] ProgressIcon;

	private BuildingBar.CompleteType m_compType;

	/// <summary>
	/// Starts at -1, which no non-negative remaining time yields, so the first LateUpdate with time
	/// left writes the labels.
	/// </summary>
	private int m_lastSeconds = -1;

	/// <summary>
	/// Starts at NONE, so the icons change only once type is set to another value.
	/// </summary>
	private BuildingBar.ProgresType m_type = BuildingBar.ProgresType.NONE;

	public enum ProgresType
	{
		BUILD,
		RECOVER,
		SEND_BUYOUT,
		RECV_BUYOUT,
		TIME,
		NONE,
		PANIC_HP,
		FIND_CAT,
		AUTO_COLLECT,
		MINING,
		FISHING,
		SELECTIVE_PRODUCT_ITEM
	}

	public enum CompleteType
	{
		NORMAL,
		FISHING
	}

	public BuildingBar.ProgresType type
	{
		get
		{
			return this.m_type;
		}
		set
		{
			// Setting the current value again skips toggling the icons.
			if (this.m_type == value)
			{
				return;
			}
			this.m_type = value;
			// Icons are indexed by enum value: FISHING is 10, so only ProgressIcon[10] stays on,
			// and a value past the array length leaves every icon off.
			for (int i = 0; i < this.ProgressIcon.Length; i++)
			{
				GameObject icon = this.ProgressIcon[i];
				if (icon != null)
				{
					icon.SetActive(i == (int)value);
				}
			}
		}
	}

	public BuildingBar.CompleteType compType
	{
		get
		{
			return this.m_compType;
		}
		set
		{
			if (this.m_compType == value)
			{
				return;
			}
			this.m_compType = value;
			// Same index rule as type: NORMAL keeps sprite 0 and FISHING keeps sprite 1.
			for (int i = 0; i < this.CompleteIconSprites.Length; i++)
			{
				tk2dSprite sprite = this.CompleteIconSprites[i];
				if (sprite != null)
				{
					sprite.gameObject.SetActive(i == (int)value);
				}
			}
		}
	}

	public void Awake()
	{
		this.CompleteIcon.SetActive(false);
	}

	public void Complete()
	{
		this.IsComplete = true;
		this.CompleteIcon.SetActive(true);
		this.ProgressBar.gameObject.SetActive(false);
	}

	public void Reset()
	{
		this.IsComplete = false;
		this.CompleteIcon.SetActive(false);
		this.ProgressBar.gameObject.SetActive(true);
	}

	protected void LateUpdate()
	{
		if (this.IsComplete)
		{
			return;
		}
		// For example, Total 100 and Current 37.2 give 62.8, which rounds up to 63.
		double remainingSeconds = Math.Ceiling(this.Progress.Total - this.Progress.Current);
		// Comparing whole seconds means the labels are rebuilt only when the shown second changes,
		// not on every frame.
		if (this.m_lastSeconds == (int)remainingSeconds)
		{
			return;
		}
		this.m_lastSeconds = (int)remainingSeconds;
		TimeSpan timeSpan = TimeSpan.FromSeconds(remainingSeconds);
		string timeText = string.Empty;
		// TotalHours is used, so 26 hours show as "26:". For example, 3725 gives "1:02:05", 125
		// gives "02:05" and 45 gives "45".
		if (Math.Floor(timeSpan.TotalHours) > 0.0)
		{
			timeText = Math.Floor(timeSpan.TotalHours).ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ":";
		}
		if (timeSpan.Minutes > 0 || Math.Floor(timeSpan.TotalHours) > 0.0)
		{
			timeText = timeText + timeSpan.Minutes.ToString("D2") + ":";
		}
		timeText += timeSpan.Seconds.ToString("D2");
		tk2dTextMesh[] labels = this.Labels;
		for (int i = 0; i < labels.Length; i++)
		{
			tk2dTextMesh label = labels[i];
			TextMeshUtility.SetText(label, timeText, string.Empty);
		}
	}

	public void SetItemSprite(President.SpriteRepresentation sp)
	{
		// The current type picks the icon, so with NONE (5) the sprite goes into ProgressIcon[5].
		GameObject progressIcon = this.ProgressIcon[(int)this.type];
		if (null != progressIcon)
		{
			tk2dSprite sprite = progressIcon.GetComponentInChildren<tk2dSprite>();
			if (null != sprite)
			{
				President.tk2dSpriteExtensions.SetSprite(sprite, sp, false, 0f, false);
			}
		}
	}
}
