/*
 * Each frame, turns a single touch or the left mouse button into slide start, sliding and finish
 * callbacks. The start callback gets the press position, which is recorded and passed as the begin
 * position to the later callbacks.
 */
using UnityEngine;

public abstract class SlideControl : MonoBehaviour {

	public abstract void OnSlideStart(Vector2 beginPosition);
	public abstract void OnSliding(Vector2 beginPosition, Vector2 position);
	public abstract void OnSlideFinish(Vector2 beginPosition, Vector2 position);
	
	private bool IsPressed = false;
	private Vector2 PressedPosition;

	private bool __enable = true;
	
	public virtual void SetEnable(bool value) {
		__enable = value;
	}
	
	public virtual bool IsEnable() {
		return __enable;	
	}

	protected virtual void Update () {
		if(!IsEnable()) return;
		
		// Stationary means no callback fires when there is no mouse input and the touch count is
		// not exactly one.
		TouchPhase state = TouchPhase.Stationary;
		Vector2 position = Vector2.zero;
		
		if(Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			state = touch.phase;
			position = Input.GetTouch(0).position;
		}
		
		// The mouse checks run after the touch check, so mouse input wins in the same frame.
		if(Input.GetMouseButtonDown(0)) {
			state = TouchPhase.Began;
			position = Input.mousePosition;
		}
		else if(Input.GetMouseButtonUp(0)) {
			state = TouchPhase.Ended;
			position = Input.mousePosition;
		}
		else if(Input.GetMouseButton(0)) {
			state = TouchPhase.Moved;
			position = Input.mousePosition;
		}
		
		// A Moved without a recorded press starts a slide, for example a drag that began while the
		// control was disabled.
		if(state == TouchPhase.Began || (!IsPressed && state == TouchPhase.Moved)) {
			PressedPosition = position;
			IsPressed = true;
			OnSlideStart(position);
		}
		else if(state == TouchPhase.Ended) {
			IsPressed = false;
			OnSlideFinish(PressedPosition, position);
		}
		else if(state == TouchPhase.Moved) {
			OnSliding(PressedPosition, position);
		}
	}
}
