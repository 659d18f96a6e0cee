/*
 * Shows the mask and the scroller together when the toggle's OnLogUIHelp event fires with its
 * on-state object active. Touching the mask while the off-state object is active clicks the toggle
 * and hides both again.
 */
using UnityEngine;

public class LogMessageUIHelper : MonoBehaviour {
	[SerializeField] private ButtonToggle m_buttonToggle;
	[SerializeField] private GameObject m_mask;
	[SerializeField] private Scroller m_scroll;

	// Use this for initialization
	void Start () {
		// Hooked up in Start, so the mask and scroller stay hidden until the event fires.
		m_buttonToggle.OnLogUIHelp += ToggleMask;
		m_mask.SetActive(false);
		m_scroll.gameObject.SetActive(false);
	}

	public void TouchMask() {
		if (m_buttonToggle.ButtonOff.activeInHierarchy) {
			m_buttonToggle.OnClick(null);
			m_mask.SetActive(false);
			m_scroll.gameObject.SetActive(false);
		}
	}

	public void ToggleMask() {
		if (m_buttonToggle.ButtonOn.activeInHierarchy) {
			m_mask.SetActive(true);
			m_scroll.gameObject.SetActive(true);
		}
	}
}
