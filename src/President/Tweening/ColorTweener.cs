/*
 * Sets the color of every tk2d sprite and TextMesh on this object and its children from a tween
 * value, blending between two inspector colors. Any channel whose flag is off keeps each
 * component's current value.
 */
namespace President.Tweening
{
	using UnityEngine;

	public class ColorTweener : Tweener {
		
		[SerializeField]
		private Color m_colorFrom = Color.white;
		
		[SerializeField]
		private Color m_colorTo = Color.black;
		
		[SerializeField]
		private bool m_tweenRed = true;
		
		[SerializeField]
		private bool m_tweenGreen = true;
		
		[SerializeField]
		private bool m_tweenBlue = true;
		
		[SerializeField]
		private bool m_tweenAlpha = true;
		
		protected override void Apply (float val01)
		{
			// For example, val01 = 0.5 blending white to black gives 0.5 for red, green and blue,
			// and alpha stays 1.
			var col = Color.Lerp (m_colorFrom, m_colorTo, val01);
			// Children are looked up again on every Apply, so children added during the tween are
			// colored too.
			var sprites = GetComponentsInChildren<tk2dBaseSprite> ();
			for (int i = 0; i < sprites.Length; ++i) {
				var c = sprites [i].color;
				// col is shared by all components, but each untweened channel is reset from the
				// current component, so no value carries over to the next one.
				if (! m_tweenRed) {
					col.r = c.r;
				}
				if (! m_tweenGreen) {
					col.g = c.g;
				}
				if (! m_tweenBlue) {
					col.b = c.b;
				}
				if (! m_tweenAlpha) {
					col.a = c.a;
				}
				sprites [i].color = col;
			}
			var texts = GetComponentsInChildren<TextMesh> ();
			for (int i = 0; i < texts.Length; ++i) {
				var c = texts [i].color;
				if (! m_tweenRed) {
					col.r = c.r;
				}
				if (! m_tweenGreen) {
					col.g = c.g;
				}
				if (! m_tweenBlue) {
					col.b = c.b;
				}
				if (! m_tweenAlpha) {
					col.a = c.a;
				}
				texts [i].color = col;
			}
		}
	}
}
