/*
 * Invokes the command without an argument whenever this object's HorizontalSlider reports its
 * button pressed.
 */
using UnityEngine;

namespace President.Binders
{
	public class HorizontalSliderPressCommander : Commander {
	
		private void Awake()
		{
			HorizontalSlider	slider		= GetComponent<HorizontalSlider>();
			if (slider) {
				slider.OnPressButton	+= OnPress;
			}
		}
	
		private void OnPress()
		{
			Invoke();
		}
	}
}
