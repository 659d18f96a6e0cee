/*
 * Pans the grid camera over 0.3 seconds, with linear easing, so that this object's box collider
 * fills the view. When m_isGrid is set, the collider's offset and size, scaled by the object's
 * world scale, give the target rect directly in grid world units. Otherwise the center is treated
 * as UI-space: it is mapped from grid world to screen to UI world, the collider extents are added
 * there, and both corners are mapped back to grid world to form the rect.
 */
using UnityEngine;
using President.Views;
using President.Tweening;

namespace President.Grid {
	[RequireComponent(typeof(BoxCollider))]
	public class CameraScreenEvent : MonoBehaviour {
		[SerializeField]
		bool m_isGrid = true;

		public void FrameIn() {
			Vector3 setPos = transform.position; // キャンセル時を考慮して位置を移動しない

			FrameIn(setPos);
		}

		Vector3 GridWorldToUIWorld(Vector3 pos) {
			// Converts through screen space because the grid camera and the UI camera use
			// different world coordinates.
			Vector3 screen = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(pos);
			return UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);
		}

		Vector3 UIWorldToGridWorld(Vector3 pos) {
			Vector3 screen = UICamera.Instance.mainCamera.camera.WorldToScreenPoint(pos);
			return SingletonBehaviour<GridCamera>.Instance.ScreenToWorld(screen);
		}

		public void FrameIn(Vector3 center) {
			var col = GetComponent<BoxCollider>();

			Rect rc;
			if (m_isGrid) {
				center = center + Vector3.Scale(col.center, transform.lossyScale);
				var size = Vector3.Scale(col.size, transform.lossyScale);
				rc = new Rect(center.x - size.x / 2, center.y - size.y / 2, size.x, size.y);
			} else {
				center = GridWorldToUIWorld(center);

				center = center + Vector3.Scale(col.center, transform.lossyScale);
				var size = Vector3.Scale(col.size, transform.lossyScale);
				Vector3 rt = new Vector3(center.x - size.x / 2, center.y - size.y / 2);
				Vector3 lb = new Vector3(center.x + size.x / 2, center.y + size.y / 2);
				rt = UIWorldToGridWorld(rt);
				lb = UIWorldToGridWorld(lb);
				// Width and height come from the difference of the two mapped corners, so the rect
				// stays in grid world units even if the two cameras scale differently.
				rc = new Rect(rt.x, rt.y, lb.x - rt.x, lb.y - rt.y);
			}

			// ターゲットを枠内に表示する処理
			SingletonBehaviour<GridCamera>.Instance.MoveTo(
				rc,
				0.3f,
				new TweeningContext.Method(Methods.linear)
			);
		}

	}
};
