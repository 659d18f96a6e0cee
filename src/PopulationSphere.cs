/*
 * Shows a signed number that rises from a world grid point converted into UI space, then flies
 * along a parabola to a target transform and destroys itself. Setup starts a one-second iTween
 * rise whose oncomplete message calls OnCompleteEnter, which solves the arc and switches to the
 * Parabola step. Update then integrates velocity under gravity until the solved flight time runs
 * out and calls the completion callback.
 */
using President;
using UnityEngine;
using System;
using President.Grid;

public class PopulationSphere : MonoBehaviour {
	[SerializeField]
	private	tk2dBaseSprite	icon;
	private	enum Step {
		Enter,
		Parabola,
	}
	private	Step	step;
	private	UnityEngine.Vector2	velocity = new UnityEngine.Vector2(0,0);
	/// <summary>
	/// Shared by every instance: 980 × 1.2 = 1176 units per second squared.
	/// </summary>
	public	static	float	gravity = 980f*1.2f;
	private	Vector3	startPosUI = Vector3.zero;
	private	Transform endPos;
	private	float	time;
	private	float	startTime;

	private System.Action onComplete;

	public void Setup(int value , Vector3 startPos , Transform endPos , Camera uiCamera , Action onComplete) {
		this.onComplete = onComplete;
		this.endPos = endPos;
        var textMesh = GetComponent<tk2dTextMesh>();
        // The format "+0;-0" gives "+5" for 5 and "-3" for -3; the color is red for negatives and
        // green otherwise.
        textMesh.text = value.ToString("+0;-0");
        textMesh.color = (value < 0) ? Color.red : Color.green;
		var screenPoint = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(startPos);
		// The grid camera's screen point is mapped through the UI camera, and z is forced to 0 so
		// the number lies on the UI plane.
		startPosUI = uiCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
		startPosUI.z = 0;
		transform.position = startPosUI;
		iTween.MoveTo(this.gameObject , iTween.Hash("y" , transform.position.y+30f , "time" , 1f , "easetype" , iTween.EaseType.easeOutQuad , "oncomplete" , "OnCompleteEnter"));
		step = Step.Enter;
	}

	private void OnCompleteEnter() {
		SetupParabola();
	}

	private void SetupParabola() {
		var startPos = new Vector2(transform.position.x , transform.position.y);
		var targetPos = new Vector2(endPos.position.x, endPos.position.y);

		float _time;
		Vector2 _velocity;
		float _pow;
		// A 40-unit rise is requested only when the target is at or above the start; if the solve
		// fails and a callback is set, the callback runs and the Parabola step is never entered.
		if (!UnityUtils.GetParabola2D(startPos, targetPos, startPos.y > targetPos.y ? 0.0f : 40f, gravity, out _time, out _velocity, out _pow) && onComplete != null)
		{
			onComplete();
			return;
		}
		startTime = time = _time;
		velocity = _velocity * _pow;
		step = Step.Parabola;
	}

	// Use this for initialization
	private void Start () {
	}
	// Update is called once per frame
	private void Update () {
		switch (step) {
		case Step.Enter:
			break;
		case Step.Parabola:
			velocity.y += -gravity * Time.deltaTime;
			transform.position += (Vector3)velocity * Time.deltaTime;
			// Scale follows a sine over the flight: 0.8 at the start and end, and 1.2 halfway,
			// when time equals half of startTime.
			transform.localScale = Vector3.one * Mathf.Lerp (0.8f , 1.2f , Mathf.Sin((1-time/startTime)*180*Mathf.Deg2Rad));
			var deg = Mathf.Atan2(velocity.y,velocity.x);
			// The icon's up axis is turned to face the velocity, hence the -90 degrees.
			icon.transform.rotation = Quaternion.Euler(0f, 0f, deg * Mathf.Rad2Deg - 90f);
			time -= Time.deltaTime;
			if (time <= 0f) {
				if (onComplete != null) {
					onComplete();
				}
				Destroy(this.gameObject);
			}
			break;
		}
	}
}
