/*
 * A click on this object's Button opens its Keyboard, and the text the keyboard returns is passed
 * to Invoke.
 */
using UnityEngine;

namespace President.Binders
{
	public class KeyboardCommander : Commander {
	
		private Button	m_button;
	
		private void Awake()
		{
			m_button			= GetComponent<Button>();
			m_button.Method		= string.Empty;
			m_button.OnClicked	+= _Invoke;
			m_button.IsCommand	= true;
		}
	
		private void _Invoke()
		{
			Keyboard	keyboard	= m_button.GetComponent<Keyboard>();
			keyboard.Open((Keyboard.RESULT result, string text) => {
				Invoke(text);
			});
		}
	}
}
