/*
 * Scrolls an orthographic camera sideways between two marker transforms. One finger drag moves it
 * directly. After release, the motion coasts with damping and a small forward drift. m_staticMove
 * holds the offset in world units along the path, and UpdateCameraPosition turns it into a
 * position each frame. StartGame records in player prefs that the opening was seen, then raises
 * OnComplete. Child buttons stay hidden until ActivateButtons is called.
 */
using UnityEngine;
using System;

using President;
using President.App;
using President.Views;
using President.Models;
using President.Grid;


namespace President.Opening
{
	[ExecuteInEditMode()]
	public class OpeningController : SingletonBehaviour<OpeningController>
	{
		[SerializeField()]
		public Camera	m_camera;

		[SerializeField] 
		private Transform m_startPointSource;
		[SerializeField] 
		private Transform m_endPointSource;
		[SerializeField]
		[UnityEngine.Range(0.0f, 4000.0f)]
		public float m_staticMove;
		
		private float	m_scrollStart;
		private float	m_scrollValue;
		
		private float	m_damping = 0.99f;
		private float	m_scrollSpeed = 3.0f;
		
		const float SpeedMultiplier = 1.0f;

		/// <summary>
		/// Starts with an empty delegate so OnComplete can be invoked when nothing has subscribed.
		/// </summary>
		public event Action OnComplete = () => {};

		//---[Private Properties]---
		//=========================================================================
		
		private float cameraWidth {
			get {
				// Visible width in world units is twice the orthographic half-height times the
				// aspect: size 5 with aspect 1.5 gives 15.
				return m_camera.orthographicSize * m_camera.aspect * 2;
			}
		}
		
		private Vector3 startPoint {
			get{
				// Inset by half the view width so the camera's left edge, not its centre, meets
				// the start marker; z is fixed at -210.
				return new Vector3(m_startPointSource.position.x + cameraWidth * 0.5f, 0, -210);
			}
		}
		
		private Vector3 endPoint {
			get{
				return new Vector3(m_endPointSource.position.x - cameraWidth * 0.5f, 0, -210);
			}
		}
		
		private float distance {
			get {
				return ( endPoint - startPoint ).magnitude;
			}
		}	
		
		
		//---[MonoBehaviour Callbacks]---
		//=========================================================================
		
		void Awake()
		{
			m_staticMove = 0;
			// Puts the camera at the start of the path before the first Update; the buttons below
			// are hidden until ActivateButtons.
			m_camera.transform.position = startPoint;
			foreach (var b in this.GetComponentsInChildren<Button>()) {
				b.gameObject.SetActive(false);
			}
		}
		
		public void ActivateButtons()
		{
			// Passing true includes inactive children, which is required because Awake deactivated
			// them.
			foreach (var b in this.GetComponentsInChildren<Button>(true)) {
				b.gameObject.SetActive(true);
			}
		}

		void Update()
		{
			UpdateMove();
			UpdateCameraPosition();
		}

		void UpdateMove()
		{
			var touches = InputManager.touches;
			if(touches.Length > 0)
			{
				// Converts the touch pixel x into world units across the view: with pixelWidth
				// 1000 and a view 15 wide, a touch at pixel 500 gives 7.5.
				var	x = touches[0].position.x / (float)m_camera.pixelWidth * cameraWidth;
				
				if(touches[0].phase == TouchPhase.Began)
				{
					m_scrollStart	= x;
					m_scrollValue	= 0.0f;
					m_scrollSpeed	= 0.0f;
				}
				else
				{
					// Moves by half the finger travel since the last frame; dragging left gives a
					// positive value, which moves toward the end point.
					m_scrollValue	= (m_scrollStart - x) * 0.5f;
					// Averages the carried speed with this frame's step, so release keeps the
					// recent drag momentum.
					m_scrollSpeed	= (m_scrollSpeed + m_scrollValue) * 0.5f;
					m_staticMove	= ClampValue(m_staticMove + m_scrollValue);
					m_scrollStart	= x;
				}
				
			}
			else
			{
				// Speed shrinks by 1% per frame. Once its magnitude drops under 0.1, 0.01 is added
				// each frame, so the camera creeps toward the end. The offset is not clamped here;
				// UpdateCameraPosition clamps it.
				m_scrollSpeed *= m_damping;
				if(Mathf.Abs(m_scrollSpeed) < 0.1f) m_scrollSpeed += 0.01f;
				m_staticMove += m_scrollSpeed;
			}
		}
		
		private float ClampValue(float f)
		{
			return Mathf.Clamp(f, 0, distance);
		}
		
		public void UpdateCameraPosition()
		{
			// The clamped offset divided by the path length gives the 0 to 1 fraction used to
			// interpolate between the two points.
			m_camera.transform.position = Vector3.Lerp(startPoint, endPoint, ClampValue(m_staticMove) / distance);
		}

		private	void StartGame(){
			PlayerPrefsModel playerPrefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
			playerPrefs.opening = true;
			playerPrefs.Save();
			
			OnComplete();
		}


		
		public void	Discard()
		{
			UnityEngine.Object.Destroy( this.gameObject );
		}
	}
}
