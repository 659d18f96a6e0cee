/*
 * A drag slider whose value follows the finger relative to where the press began. The value is
 * clamped to 0..max, and the knob is placed proportionally along m_width. Events start with empty
 * handlers, so they are raised without null checks.
 */
using System;
using UnityEngine;

/// <summary>
/// A knob dragged along x between 0 and m_width, giving a value between 0 and the maximum.
/// OnSlide tells each value the user drags to.
/// </summary>
public class HorizontalSlider : Control
{
	[SerializeField]
	private Transform m_knob;

	[SerializeField]
	private float m_width = 300f;

	private float m_value;
	private float m_maxValue = 1f;
	private float m_pressedValue;

	public event Action<float> OnSlide = x => { };
	public event Action OnPressButton = () => { };
	public event Action OnReleaseButton = () => { };

	public float value { get { return m_value; } }

	public void SetValue(float value)
	{
		m_value = Mathf.Clamp(value, 0f, m_maxValue);
		UpdateKnob();
	}

	public void SetMaxValue(float maxValue)
	{
		m_maxValue = maxValue;
		SetValue(m_value);
	}

	public override void OnPressed(Vector2 position)
	{
		if (!IsEnable()) return;
		m_pressedValue = m_value;
		OnPressButton();
	}

	public override void OnRelease(Vector2 position)
	{
		if (!IsEnable()) return;
		OnReleaseButton();
	}

	public override void OnMove(Vector2 beginPosition, Vector2 position)
	{
		if (!IsEnable() || m_width <= 0f) return;
		// Drag distance is scaled from pixels to value. With width 300 and max 10, pressing at 4
		// and moving 60 right gives 4 + 60 / 300 * 10 = 6.
		SetValue(m_pressedValue + (position.x - beginPosition.x) / m_width * m_maxValue);
		OnSlide(m_value);
	}

	void UpdateKnob()
	{
		if (m_knob == null) return;
		var pos = m_knob.localPosition;
		// A max of zero or less puts the knob at x = 0 instead of dividing by it.
		pos.x = m_maxValue > 0f ? m_value / m_maxValue * m_width : 0f;
		m_knob.localPosition = pos;
	}
}
