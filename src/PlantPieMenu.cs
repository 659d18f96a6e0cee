/*
 * Flashes a centre cursor sprite by ping-ponging its alpha between 1 and 0 with iTween, each
 * direction taking m_flashInterval seconds.
 */
using UnityEngine;

public class PlantPieMenu : MonoBehaviour
{
	[SerializeField]
	protected tk2dSprite m_centerCursor;
	[SerializeField]
	protected float m_flashInterval = 1.0f;

	protected void Start()
	{
		SetCursorAnimation ();
	}
	private void SetCursorAnimation()
	{
		iTween.ValueTo(m_centerCursor.gameObject, iTween.Hash(
			"from", 1,
			"to", 0,
			"time", m_flashInterval,
			"looptype", iTween.LoopType.pingPong,
			"onupdatetarget", this.gameObject,
			"onupdate", "UpdateCursorAlpha"));
	}
	/// <summary>
	/// Called by name through iTween's onupdate; the colour is forced to white, so only the alpha
	/// varies.
	/// </summary>
	protected void UpdateCursorAlpha(float value)
	{
		m_centerCursor.color = new Color (1, 1, 1, value);
	}
}
