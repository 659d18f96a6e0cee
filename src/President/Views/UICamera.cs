/*
 * Holds serialized references to the UI cameras and one invisible transform, and exposes them
 * through read-only properties on a singleton. Nothing here changes them, so their setup comes
 * from the scene.
 */
using UnityEngine;

namespace President.Views {
	public class UICamera : SingletonBehaviour<UICamera> {
		
		[SerializeField] private Camera m_frontMostCamera;
		[SerializeField] private Camera m_preFrontCamera;
		[SerializeField] private tk2dCamera m_mainCamera;
		[SerializeField] private Camera m_preBackCamera;
		[SerializeField] private Camera m_backCamera;
		[SerializeField] private Transform m_invisible;
		[SerializeField] private tk2dCamera m_overlayCamera;


		public Camera frontMostCamera { get { return m_frontMostCamera; } }
		public Camera preFrontCamera { get { return m_preFrontCamera; } }
		public tk2dCamera mainCamera { get { return m_mainCamera; } }
		public Camera preBackCamera { get { return m_preBackCamera; } }
		public Camera backCamera { get { return m_backCamera; } }
		public Transform invisible { get { return m_invisible; } }
		public tk2dCamera OverlayCamera { get { return m_overlayCamera; } }
	}
}
