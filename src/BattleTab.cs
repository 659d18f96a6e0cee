/*
 * Animates a scroll-list tab between a collapsed and an expanded state. Select flips the target
 * state, and Update then moves a shared 0–1 progress value toward it over m_duration seconds. That
 * value drives the back panel width, the base object position and whether the detail object is
 * shown. GetSize reports the interpolated row size to the scroller, and while the tab is opening
 * it asks a parent ScaleScroller to scroll to it every frame.
 */
using UnityEngine;

public class BattleTab : Scroller.ScrollObject
{
	[SerializeField]
	protected tk2dSlicedSprite m_backpanel = null;

	[SerializeField]
	protected GameObject m_baseObj = null;
	
	[SerializeField]
	protected GameObject m_detailObj = null;

	[SerializeField]
	protected float m_duration = 0.5f;
	
	[SerializeField]
	protected float m_minSize = 190;

	[SerializeField]
	protected float m_maxSize = 570;

	[SerializeField]
	protected float m_minPanelSize = 375;

	[SerializeField]
	protected float m_maxPanelSize = 1204.48f;

	[SerializeField]
	protected Vector3 m_minPanelPos = new Vector3(0, 0, 0);

	[SerializeField]
	protected Vector3 m_maxPanelPos = new Vector3(207.3691f, 0, 0);

	private bool m_opened = false;
	
	/// <summary>
	/// Animation progress, where 0 is fully collapsed and 1 fully expanded; both Update and GetSize
	/// read it.
	/// </summary>
	private float m_value = 0;

	protected void Update()
	{
		// Returns early once progress has reached the end that matches the current state, so a
		// settled tab does no work each frame.
		if (m_opened && m_value >= 1 || !m_opened && m_value <= 0)
			return;

		if (m_opened)
			m_value += Time.deltaTime / m_duration;
		else
			m_value -= Time.deltaTime / m_duration;
		
		m_value = Mathf.Clamp(m_value, 0, 1);
		
		float s = Mathf.Lerp(m_minPanelSize, m_maxPanelSize, m_value);
		Vector2 d = m_backpanel.dimensions;
		d.x = s;
		m_backpanel.dimensions = d;

		Vector3 pos = Vector3.Lerp(m_minPanelPos, m_maxPanelPos, m_value);
		m_baseObj.transform.localPosition = pos;
		// Example: at progress 0.5 with the default values, the base moves to x≈103.7, the panel
		// to x≈-103.7, and the panel width is about 789.7.
		m_backpanel.transform.SetLocalX(-pos.x);
		if (m_opened)
		{
			ScaleScroller scroller = GetComponentInParent<ScaleScroller>();
			if (scroller != null)
				scroller.Scroll(this);
		}

		// The detail content shows only in the last tenth of the animation, so it hides early in
		// the closing animation.
		m_detailObj.SetActive(m_value >= 0.9f);
	}

	protected void Select()
	{
		m_opened = !m_opened;
	}
	
	public override void ScrollStart()
	{
	}
	
	public override void ScrollFinish()
	{
	}
	
	public override void Scrolling()
	{
	}
	
	public override float GetSize()
	{
		// With the defaults, halfway progress reports (190+570)/2 = 380.
		return Mathf.Lerp(m_minSize, m_maxSize, m_value);
	}
}
