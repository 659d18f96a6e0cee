/*
 * Spawns a copy of the star prefab every three seconds, starting at once, at this object's
 * position and under this object's parent.
 */
using UnityEngine;

public class ExpStarEmitter : MonoBehaviour 
{
	void Start() {
		InvokeRepeating("InvokeUpdate", 0.0f, 3.0f );
	}

	void InvokeUpdate()
	{
		var newObject = Instantiate(star, gameObject.transform.position, Quaternion.identity);
		newObject.transform.parent = gameObject.transform.parent;
	}

	public	GameObject	star;
}
