/*
 * Component with empty Start and Update methods that adds no behaviour of its own.
 */
using UnityEngine;

public class TroubleEffect : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
