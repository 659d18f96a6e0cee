using UnityEngine;

/// <summary>
/// Helpers the level-up panel uses to put prefabs under its objects and to find its children.
/// </summary>
public static class Util
{
	/// <summary>
	/// An instance of the prefab at Resources path name, put under parent.
	/// </summary>
	public static GameObject CreateGameObject(string name, GameObject parent)
	{
		var obj = Object.Instantiate(Resources.Load<GameObject>(name), parent.transform);
		obj.name = name;
		return obj;
	}

	/// <summary>
	/// The first object named name below root, searching depth first; null if there is none.
	/// </summary>
	public static GameObject FindGameObjectOnChild(GameObject root, string name)
	{
		foreach (Transform child in root.transform)
		{
			if (child.name == name) return child.gameObject;
			var found = FindGameObjectOnChild(child.gameObject, name);
			if (found != null) return found;
		}
		return null;
	}
}
