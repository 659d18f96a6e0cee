/*
 * Forwards each slide value from this object's HorizontalSlider to Invoke; without a slider
 * nothing is subscribed.
 */
using UnityEngine;

namespace President.Binders
{
	public class HorizontalSliderCommander : Commander {
	
		private void Awake()
		{
			HorizontalSlider	slider		= GetComponent<HorizontalSlider>();
			if (slider) {
				slider.OnSlide	+= OnSlide;
			}
		}
	
		private void OnSlide(float value)
		{
			Invoke(value);
		}
	}
}
