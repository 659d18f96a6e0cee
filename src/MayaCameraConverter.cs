using UnityEngine;

/// <summary>
/// Carries the camera path animated on this object (exported from Maya) over to the target camera
/// each frame.
/// </summary>
public class MayaCameraConverter : MonoBehaviour
{
	public Camera TargetCamera;

	void LateUpdate()
	{
		if (TargetCamera != null)
		{
			TargetCamera.transform.position = transform.position;
			TargetCamera.transform.rotation = transform.rotation;
		}
	}
}
