/*
 * Shows this object only while a keyboard is open; Open stores the keyboard, and the close handler
 * asks that keyboard to close itself.
 */
using UnityEngine;

public class KeyboardCloser : MonoBehaviour {
	private Keyboard m_currentKeyboard;

	void Awake() {
		// Starts hidden, so it appears only once Open is called.
		gameObject.SetActive(false);
	}

	public void Open(Keyboard keyboard) {
		m_currentKeyboard = keyboard;
		gameObject.SetActive(true);	
	}

	public void Close() {
		m_currentKeyboard = null;
		gameObject.SetActive(false);
	}

	void OnClose(object button) {
		// Does nothing when no keyboard is stored, as after Close or before any Open.
		if (m_currentKeyboard) {
			m_currentKeyboard.RequestClose();	
		}
	}
}
