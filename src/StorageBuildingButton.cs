/*
 * Shows one stored building as a tile with icon, name, count and level, and reports a selection
 * through SelectBuilding. A quick tap selects with isDrag false, and dragging the tile more than
 * 60 units upward selects with isDrag true. While pressed, it raises GameUI's hold range and
 * restores it on release or on a wide horizontal drag.
 */
using System.Globalization;
using Core;
using President;
using President.Models.Defs;
using UnityEngine;

public class StorageBuildingButton : ButtonBase
{
	[SerializeField] private tk2dSprite BuildingImage;
	[SerializeField] private TextMesh BuildingName;
	[SerializeField] private TextMesh BuildingCount;
	[SerializeField] private tk2dTextMesh BuildingCount2;
	[SerializeField] private tk2dTextMesh BuildingLevel;

	/// <summary>
	/// Holds GameUI's hold range from before the press, restored later and used as the movement
	/// limit.
	/// </summary>
	private int m_gameUISqr;
	private float m_moveSqr;
	/// <summary>
	/// A tap counts only if released within 10 frames of the press.
	/// </summary>
	private int m_holdFrame = 10;
	private int m_pressedFrame;

	private BuildingParameterDef m_building;

	public Color Color
	{
		set { BuildingImage.color = value; }
		get { return BuildingImage.color; }
	}

	public System.Action<StorageBuildingButton, bool> SelectBuilding { get; set; }

	public BuildingParameterDef Building
	{
		set
		{
			m_building = value;
			if (BuildingImage)
			{
				President.tk2dSpriteExtensions.SetSprite(BuildingImage, m_building.building.icon, false, 0f, false);
			}
			if (BuildingName)
			{
				TextMeshUtility.SetText(BuildingName, m_building.building.name, string.Empty);
			}
			if (BuildingLevel )
			{
				TextMeshUtility.SetText(BuildingLevel, "Lv." + m_building.level, string.Empty);
			}
		}
		get { return m_building; }
	}

	private int m_count;
	public int Count
	{
		get { return m_count; }
		set
		{
			m_count = value;
			if (BuildingCount)
			{
				TextMeshUtility.SetText(BuildingCount, "x" + value, string.Empty);
			}
			if (BuildingCount2)
			{
				TextMeshUtility.SetText(BuildingCount2, value.ToString(CultureInfo.InvariantCulture), string.Empty);
			}
		}
	}

	public void Drop()
	{
		iTween.MoveFrom(gameObject, iTween.Hash("y", 20, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
	}

	public void CountUp()
	{
		iTween.PunchScale(gameObject, Vector3.one*0.4f, 0.7f);
	}

	public override void OnPressed(Vector2 pos)
	{
		base.OnPressed(pos);
		m_gameUISqr = GameUI.Instance.HoldRangeSqr;
		m_moveSqr = 0;
		// The huge value lasts while the button is held; OnRelease or a wide horizontal move puts
		// the saved value back.
		GameUI.Instance.HoldRangeSqr = 1000000000;
		m_pressedFrame = Time.frameCount;
	}

	public override void OnClick(GameObject sender)
	{
		base.OnClick(sender);
		// Both checks must pass: press-to-release movement squared below the saved range, and
		// under 10 frames held.
		if (m_moveSqr < m_gameUISqr && Time.frameCount - m_pressedFrame < m_holdFrame)
		{
			SelectBuilding(this, false);
		}
	}


	public override void OnMove(Vector2 beginPosition, Vector2 position)
	{
		base.OnMove(beginPosition, position);
		m_moveSqr = (position - beginPosition).sqrMagnitude;
		// Only horizontal movement is compared with the saved range; past it the press is released
		// at the base level and the hold range restored.
		float xdelta = Mathf.Pow((position.x - beginPosition.x), 2);
		if (xdelta > m_gameUISqr)
		{
			base.OnRelease(position);
			GameUI.Instance.HoldRangeSqr = m_gameUISqr;
		}

		Vector3 tPos = transform.localPosition;

		// The tile follows upward drags only and is clamped at 0, so dragging down leaves it in
		// place.
		tPos.y = Mathf.Max(0, position.y - beginPosition.y);

		transform.localPosition = tPos;
		if (tPos.y > 60)
		{
			// Drags past 60 end the press: moving 70 units up puts y at 70, so OnRelease selects
			// with isDrag true.
			OnRelease(position);
		}
	}

	public override void OnRelease(Vector2 pos)
	{
		base.OnRelease(pos);


		GameUI.Instance.HoldRangeSqr = m_gameUISqr;

		Vector3 tPos = transform.localPosition;

		// A tile that was never lifted needs no selection check or return tween.
		if (tPos.y > 0)
		{
			if (transform.localPosition.y > 60)
			{
				SelectBuilding(this, true);
			}
			iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 0.5f, "islocal", true));
		}
	}
}
