using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public static class GameObjectExtension {
	/// <summary>
	/// Searches the object itself first, then each parent up to the root; returns null for a null
	/// object.
	/// </summary>
	public static T GetComponentInParents<T>(this GameObject go) where T : Component {
		if (go == null) {
			return null;
		}

		var component = go.GetComponent<T>();
		if (component == null) {
			for (var parent = go.transform.parent; parent != null && component == null;
				 component = parent.gameObject.GetComponent<T>(), parent = parent.parent) {
			}
		}
		return component;
	}

	public static void SetLayerRecursively(this GameObject go, int layer) {
		foreach (var t in go.GetComponentsInChildren<Transform>(true)) {
			t.gameObject.layer = layer;
		}
	}

    public static GameObject[] GetGameObjectsByTag(this GameObject go, string tag) {
	var buffer = new List<GameObject>();
	foreach (var t in go.GetComponentsInChildren<Transform>(true)) {
	    if (t.gameObject.CompareTag(tag) ) {
		buffer.Add(t.gameObject);
	    }
	}
	return buffer.ToArray();
    }
    
    public static void SetActiveWeak(this GameObject go, bool flag)
	{
		var cur = go.activeSelf;
		// Calls SetActive only when the state actually changes.
		if ((flag && !cur) || (!flag && cur != false)) {
			go.SetActive(flag);
		}
	}

	 public static T AddOrGetComponent<T>(this GameObject go) where T : Component {
		T component = go.GetComponent<T>();
		// Unity's bool check treats a destroyed component as missing.
		if (!component) {
			component = go.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Runs action on each child that match accepts: the direct children, or every descendant when
	/// recursive. The children are taken before any action runs.
	/// </summary>
	public static void ForEachChild(this GameObject go, System.Func<Transform, bool> match, bool recursive, System.Action<Transform> action) {
		var children = recursive
			? go.GetComponentsInChildren<Transform>(true).Where(t => t != go.transform).ToList()
			: go.transform.Cast<Transform>().ToList();
		foreach (var child in children.Where(match)) {
			action(child);
		}
	}

	/// <summary>
	/// The component of the object, or null when the component itself is null or destroyed.
	/// </summary>
	public static T SafeGetComponent<T>(this Component component) where T : Component {
		return component ? component.GetComponent<T>() : null;
	}
}
