/*
 * Copies the grid camera's orthographic size and position onto this camera, then calls LocalZ with
 * zero.
 */
using UnityEngine;

namespace President.Grid {

	public class OverlookCamera : SingletonBehaviour<OverlookCamera> {

		public void FollowGridCamera () {
			camera.orthographicSize = GridCamera.Instance.camera.orthographicSize;
			transform.position = GridCamera.Instance.transform.position;
			transform.LocalZ (0);
		}

	}

}
