/*
 * Fades a tk2d sprite in and out while enabled. It runs an endless ping-pong iTween from 1 to 0
 * over Time seconds, and valueupdate writes each value into the sprite's alpha.
 */
using UnityEngine;

public class Blink : MonoBehaviour {
		public float Time = 2.0f;
	
		public void OnEnable ()
		{
		
				var sprite = GetComponent<tk2dBaseSprite> ();
				var tween = GetComponent<iTween> ();
		
				// iTween.ValueTo adds an iTween component to this object, so the null check stops
				// a second tween from stacking when the object is re-enabled.
				if (sprite != null && tween == null) {
						iTween.ValueTo (gameObject, iTween.Hash (
							
					"from", 1,
					"to", 0,
					"onupdate", "valueupdate",
					"time", Time,
					"looptype", iTween.LoopType.pingPong));					
				}
		}
	
		private void valueupdate (float value)
		{
		
				var color = GetComponent<tk2dBaseSprite> ().color;
				color.a = value;
				GetComponent<tk2dBaseSprite> ().color = color;
		}
}
