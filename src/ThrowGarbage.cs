/*
 * Moves an object along a parabola to a point 20 units above a target, under a gravity of 980
 * downward. It shrinks the object near the end and calls a completion callback once the flight
 * time has passed. Setup solves the launch velocity, Update integrates it, and TimeRate reports
 * progress as timer over time.
 */
using UnityEngine;
using System;

public class ThrowGarbage : MonoBehaviour {
	private	float timer;
	private	float time;
	Action onComplete;
	private Vector2 velocity;
	private Vector2 gravity;
	private Vector2 endPosition;

	public void Setup(Vector3 endPosition, Action onComplete) {
		this.endPosition = endPosition + Vector3.up * 20;
		this.onComplete = onComplete;
		Vector2 direction = new Vector2(1, 0);
		float pow = 0;

		this.gravity.y = -980;
		float overDistance = 100;
		if (transform.position.y > endPosition.y) {
			// Starting above the target raises the requested rise to the height difference plus
			// 100; otherwise it stays 100.
			overDistance = transform.position.y - this.endPosition.y + 100;
		}
		if (UnityUtils.GetParabola2D(new Vector2(transform.position.x, transform.position.y),
			new Vector2(this.endPosition.x, this.endPosition.y), overDistance,
			Mathf.Abs(gravity.y), out time, out direction, out pow)) {
			velocity = direction * pow;
		}
	}
	
	// Use this for initialization
	void Start () {
	}

	public float TimeRate
	{
		get
		{
			if (this.time > 0)
			{
				return timer / time;
			}
			else
			{
				return 1;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		velocity += gravity * Time.deltaTime;
		transform.position += (Vector3)velocity * Time.deltaTime;
		timer += Time.deltaTime;
		if (timer >= time) {
			if (onComplete != null) {
				onComplete();
			}
		} else {
			float t = timer/time;
			// x1 = sin(270 + 90t) + 1 grows from 0 to 1, and 1 - x1^16 keeps the scale near 1
			// until late; at t = 0.9, x1 ≈ 0.84 and scale ≈ 0.93, reaching 0 at t = 1.
			var x1 = Mathf.Sin((270 + (t* 90)) * Mathf.Deg2Rad) + 1;
			t = 1 - Mathf.Pow(x1, 16);
			transform.localScale = Vector3.one * Mathf.Clamp01(t);
		}
	}
}
