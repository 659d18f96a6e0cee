using System;
using UnityEngine;

/// <summary>
/// A knob (its SliderKnob hands it the drags) moved along y between 0 and -m_height, giving a
/// rate between 0 and 1 that OnSlide tells.
/// </summary>
public class VerticalSlider : Control
{
	[SerializeField]
	private Transform m_knob;

	[SerializeField]
	private float m_height = 300f;

	private float m_rate;
	private float m_pressedRate;

	public event Action<float> OnSlide = x => { };

	public float rate { get { return m_rate; } }

	public void SetRate(float rate)
	{
		m_rate = Mathf.Clamp01(rate);
		if (m_knob != null)
		{
			var pos = m_knob.localPosition;
			pos.y = -m_rate * m_height;
			m_knob.localPosition = pos;
		}
	}

	public override void OnPressed(Vector2 position)
	{
		m_pressedRate = m_rate;
	}

	public override void OnRelease(Vector2 position)
	{
	}

	public override void OnMove(Vector2 beginPosition, Vector2 position)
	{
		if (!IsEnable() || m_height <= 0f) return;
		SetRate(m_pressedRate - (position.y - beginPosition.y) / m_height);
		OnSlide(m_rate);
	}
}
