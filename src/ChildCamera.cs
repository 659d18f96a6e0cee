/*
 * Every frame after Update, copies the parent camera's culling mask, clip planes, field of view,
 * projection matrix and orthographic settings onto this object's camera; it does nothing while no
 * parent is assigned.
 */
using UnityEngine;

public class ChildCamera : MonoBehaviour
{
		[SerializeField]
		private Camera parentCamera;
	
		void LateUpdate ()
		{
				if (parentCamera == null)
						return;
		
				camera.cullingMask = parentCamera.cullingMask;
				camera.nearClipPlane = parentCamera.nearClipPlane;
				camera.farClipPlane = parentCamera.farClipPlane;
				camera.fieldOfView = parentCamera.fieldOfView;
				camera.projectionMatrix = parentCamera.projectionMatrix;
				camera.orthographic = parentCamera.orthographic;
				camera.orthographicSize = parentCamera.orthographicSize;
		}
}
