/*
 * Invokes the command without an argument whenever this object's HorizontalSlider reports its
 * button released; without a slider nothing subscribes.
 */
using UnityEngine;

namespace President.Binders
{
	public class HorizontalSliderReleaseCommander : Commander {
	
		private void Awake()
		{
			HorizontalSlider	slider		= GetComponent<HorizontalSlider>();
			if (slider) {
				slider.OnReleaseButton	+= OnRelease;
			}
		}
	
		private void OnRelease()
		{
			Invoke();
		}
	}
}
