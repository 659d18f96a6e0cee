/*
 * Moves Point by the device's tilt each frame and keeps it within Radius of its local origin.
 */
using System;
using UnityEngine;

public class GravityChecker : MonoBehaviour
{
	public float SensitivityX;
	public float SensitivityY;
	public float OffsetY;

	//一応、編集できるように前もって定義しておく
	public float Radius = 64f;

	public GameObject Point;

	private void Update()
	{
		Vector3 pos = Point.transform.localPosition
			           + new Vector3(Input.acceleration.x * SensitivityX, Input.acceleration.y * SensitivityY + OffsetY);
		var toOrigin = new Vector2(0, 0) - new Vector2(pos.x, pos.y);
		toOrigin.Normalize();

		var length = Mathf.Min(Vector2.Distance (new Vector2 (0, 0), pos), Radius);
		// Keeps direction but caps length, e.g. an offset of (100,0) with Radius 64 becomes
		// (64,0).
		var clampedPos = new Vector2(0, 0) + toOrigin * -length;
		Point.transform.localPosition = new Vector3(clampedPos.x,clampedPos.y, Point.transform.localPosition.z);
	}
}
