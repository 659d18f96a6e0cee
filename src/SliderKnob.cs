/*
 * Forwards its move, press and release events unchanged to the assigned VerticalSlider.
 */
using UnityEngine;

public class SliderKnob : Control {
		[SerializeField]
		private VerticalSlider m_verticalSlider;
	
		public override void OnMove (Vector2 beginPosition, Vector2 position)
		{
				m_verticalSlider.OnMove (beginPosition, position);
		}
		
		public override void OnPressed (Vector2 pos)
		{
				m_verticalSlider.OnPressed (pos);
		}
	
		public override void OnRelease (Vector2 pos)
		{
				m_verticalSlider.OnRelease (pos);
		}
}
