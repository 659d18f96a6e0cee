/*
 * Switches between the grid camera and the overlook camera based on zoom. Each LateUpdate it syncs
 * the overlook camera to the grid camera and compares the size before and after. Crossing
 * m_overLookStart raises the overlook or normal event. Enable and Disable flip which camera
 * renders.
 */
using System;
using UnityEngine;

namespace President.Grid {

	public class OverlookController : SingletonBehaviour<OverlookController> {

		[SerializeField] float m_overLookStart;
		[SerializeField] float m_overLookStartOffset;
		[SerializeField] OverlookCamera m_overlookCamera;
		[SerializeField] bool isOVerlook = false;
		
		/// <summary>
		/// Starting with empty handlers lets these events be invoked without a null check.
		/// </summary>
		public event Action OnRequestOverlookMode = () => { };
		public event Action OnRequestNormalMode = () => { };

		void Awake () {
			m_overlookCamera.camera.enabled = false;
			isOVerlook = false;
		}
		void Start () {
			GridCamera.Instance.pinchMaxExtra = m_overLookStart + m_overLookStartOffset;
		}

		public void Enable () {
			m_overlookCamera.camera.enabled = true;
			GridCamera.Instance.camera.enabled = false;
		}

		public void Disable () {
			m_overlookCamera.camera.enabled = false;
			GridCamera.Instance.camera.enabled = true;
		}

		public void StartOverlook () {
			isOVerlook = true;
			OnRequestOverlookMode ();
		}

		public void FinishOverlook () {
			isOVerlook = false;
			OnRequestNormalMode ();
		}

		void LateUpdate () {
			float preOrthographicSize = m_overlookCamera.camera.orthographicSize;
			m_overlookCamera.FollowGridCamera ();
			float orthographicSize = m_overlookCamera.camera.orthographicSize;
			// Entering needs the camera to be zooming out past the threshold, and leaving needs it
			// to be zooming in below it. With a threshold of 10, going from 9.5 to 10.2 enters,
			// going from 10.2 to 9.8 leaves, and staying at 10.2 does nothing.
			if(!isOVerlook && orthographicSize >= m_overLookStart && preOrthographicSize < orthographicSize){
				StartOverlook();
			}else if(isOVerlook && orthographicSize < m_overLookStart && preOrthographicSize > orthographicSize){
				FinishOverlook();
			}
		}

	}

}
