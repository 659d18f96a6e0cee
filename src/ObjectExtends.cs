/*
 * Extension helpers for common Unity chores: clearing child objects, building rich-text tags,
 * setting one position axis, assigning layers and turning a transform toward a point in 2D.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class ObjectExtends
{
	// float to second
	public static int ToSecond (this float time) {
		// Gives only the seconds within the minute, e.g. 125.7 % 60 = 5.7, floored to 5; a
		// negative time gives a negative result, e.g. -5.5 floors to -6.
		return Mathf.FloorToInt(time % 60);
	}


	// array find
	public static GameObject Find (this IEnumerable array, string name) {
		// Returns the first element whose name matches; each element is cast to GameObject, so an
		// element of any other type throws InvalidCastException.
		foreach (GameObject go in array) if (go.name == name) return go;
		return null;
	}

	// transform clear
	public static void Clear (this Transform me) {
		// Destroy takes effect at the end of the frame, so destroying children while enumerating
		// them does not skip any.
		foreach (Transform t in me) UnityEngine.Object.Destroy(t.gameObject);
	}

	public static void Clear (this Transform me, Func<Transform, bool> check) {
		foreach (Transform t in me) {
			if (check(t)) UnityEngine.Object.Destroy(t.gameObject);
		}
	}

	public static void Clear (this Transform me, Action<Transform> callback, bool clearing) {
		foreach (Transform t in me) {
			// The callback runs before the Destroy call when clearing is true and after it
			// otherwise; either way the child still exists until the frame ends.
			if (clearing) callback(t);
			UnityEngine.Object.Destroy(t.gameObject);
			if (!clearing) callback(t);
		}
	}

	// dictionary check
	public static string GetValue (this Dictionary<string, string> me, string key) {
		if (me.ContainsKey(key)) return me[key];
		// A missing key and a stored empty string both give an empty string.
		return string.Empty;
	}

	// text style bold
	public static string Bold (this string text) {
		text = "<b>" + text + "</b>";
		return text;
	}

	// text style italic
	public static string Italic (this string text) {
		text = "<i>" + text + "</i>";
		return text;
	}

	// text style size
	public static string Size (this string text, int pixel) {
		text = "<size=" + pixel + ">" + text + "</size>";
		return text;
	}

	// text style color
	public static string Color (this string text, Color color) {
		Color32 c = color;
		// Color32 holds each channel as 0 to 255, so Color.red becomes "#FF0000FF" with alpha
		// last.
		string hex = "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
		text = "<color=" + hex + ">" + text + "</color>";
		return text;
	}
	public static string Color (this string text, string rrggbbaa/* "#FF0000FF" or "red" */) {
		text = "<color=" + rrggbbaa + ">" + text + "</color>";
		return text;
	}


	// transform x,y,z
	public static void SetX (this Transform me, float x) { me.position = new Vector3(x, me.position.y, me.position.z); }
	public static void SetY (this Transform me, float y) { me.position = new Vector3(me.position.x, y, me.position.z); }
	public static void SetZ (this Transform me, float z) { me.position = new Vector3(me.position.x, me.position.y, z); }
	public static void SetLocalX (this Transform me, float x) { me.localPosition = new Vector3(x, me.localPosition.y, me.localPosition.z); }
	public static void SetLocalY (this Transform me, float y) { me.localPosition = new Vector3(me.localPosition.x, y, me.localPosition.z); }
	public static void SetLocalZ (this Transform me, float z) { me.localPosition = new Vector3(me.localPosition.x, me.localPosition.y, z); }

	// sprite layer
	public static void SetLayer (this GameObject me, LayerMask layer) {
		me.SetLayer(layer, false);
	}

	public static void SetLayer (this GameObject me, LayerMask layer, bool recurrence) {
		// LayerMask converts implicitly to its integer value, which becomes the layer.
		me.layer = layer;
		if (recurrence) {
			foreach (Transform t in me.transform) {
				t.gameObject.layer = layer;
				// Recurses through every descendant, not just direct children.
				t.gameObject.SetLayer(layer, recurrence);
			}
		}
	}

	// look target
	public static void LookTarget (this Transform me, Vector3 target) {
		Vector3 startPos = me.transform.position;
		target.x = target.x - startPos.x;
		target.y = target.y - startPos.y;
		// Subtracting 90 degrees makes the local up axis face the target; a target straight to the
		// right gives atan2(0, 1) = 0, so -90.
		float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg - 90f;
		me.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
	}

	public static Vector3 ToVector3 (this Vector2 me) { return me.ToVector3(0f); }

	public static Vector3 ToVector3 (this Vector2 me, float z) {
		return new Vector3(me.x, me.y, z);
	}

}
