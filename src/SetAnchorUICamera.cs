/*
 * When it starts, points a camera anchor on the same object at the display manager's UI camera, or
 * does nothing if there is no anchor.
 */
using UnityEngine;

using President;

public class SetAnchorUICamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var cameraAnchor = this.GetComponent<tk2dCameraAnchor>();
		if(cameraAnchor != null)
		{
			cameraAnchor.AnchorCamera = DisplayManager.Instance.UICamera;
		}
	}
}
