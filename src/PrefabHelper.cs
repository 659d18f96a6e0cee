/*
 * Creates prefab copies that, when a parent is given, keep the prefab's local position, rotation
 * and scale under that parent.
 */
using UnityEngine;

public static class PrefabHelper {

	// instantiate
	public static GameObject Instantiate (GameObject prefab, GameObject parent = null) {
		// A null prefab gives null instead of creating anything.
		if (prefab == null) return null;

		GameObject go = Object.Instantiate(prefab);
		if (parent != null) {
			go.transform.parent = parent.transform;
			// Setting the parent this way keeps the world pose, so the prefab's local values are
			// copied back afterwards.
			go.transform.localPosition = prefab.transform.localPosition;
			go.transform.localRotation = prefab.transform.localRotation;
			go.transform.localScale = prefab.transform.localScale;
		}

		return go;
	}

}
