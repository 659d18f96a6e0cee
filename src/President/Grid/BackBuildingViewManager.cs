/*
 * Controls the visibility of background buildable-spot views registered as controllers. Changing
 * isActive or hideWithoutRoad, or moving the camera while active, queues every registered client.
 * LateUpdate drains that queue under a DispatchingTimer, and whatever remains waits for later
 * frames. It also tracks a screen point converted to world and grid positions and keeps a line
 * instance there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// 背景にある建設可能場所のviewの表示を制御する
	/// </summary>
	public class BackBuildingViewManager : SingletonBehaviour<BackBuildingViewManager>
	{
		[SerializeField] private GameObject m_linePrefab;
		private PrefabHolder<GameObject> m_lineInstance;

		private HashSet<BackBuildingViewController> m_clients = new HashSet<BackBuildingViewController>();
		/// <summary>
		/// The whole queue is rebuilt by each ScheduleApply call.
		/// </summary>
		private Queue<BackBuildingViewController> m_scheduled = new Queue<BackBuildingViewController>();

		private Vector3 m_lastPos;
		private bool m_isActive;

		public Vector3 centerWorldPos { get; set; }
		public Vector3 centerGridPos { get; set; }

		/// <summary>
		/// アクティブ状態
		/// </summary>
		public bool isActive
		{
			get
			{
				return m_isActive;
			}

			set
			{
				// Both setters reschedule all clients and refresh the line even when the value is
				// unchanged.
				m_isActive = value;
				ApplyAll();
				ChangeLineState();
			}
		}

		bool m_hideWithoutRoad;

		public bool hideWithoutRoad
		{
			get
			{
				return m_hideWithoutRoad;
			}

			set
			{
				m_hideWithoutRoad = value;
				ApplyAll();
				ChangeLineState();
			}
		}

		void Awake()
		{
			m_lineInstance = new PrefabHolder<GameObject>( m_linePrefab, (instance)=> 
			{
				// Each line instance is set up under this manager's transform at Vector3.zero.
				instance.transform.Setup( transform, Vector3.zero );
			}, null );
		}

		void ChangeLineState ()
		{
			// The line shows only while active and not hiding road-less spots.
			m_lineInstance.SetActive( isActive && !hideWithoutRoad );
		}

		/// <summary>
		/// 表示状態を適用する
		/// </summary>
		public void ApplyAll ()
		{
			ScheduleApply( m_clients );
		}

		/// <summary>
		/// Register the specified client.
		/// </summary>
		/// <param name="client">Client.</param>
		public void Manage ( BackBuildingViewController client )
		{
			m_clients.Add( client );
			// Manage and Unmanage apply at once, bypassing the queue, so a removed client also
			// refreshes once.
			Apply( client );
		}

		/// <summary>
		/// Unregister the specified client.
		/// </summary>
		/// <param name="client">Client.</param>
		public void Unmanage ( BackBuildingViewController client )
		{
			m_clients.Remove( client );
			Apply( client );
		}

		#region Processing

		void ScheduleApply ( IEnumerable<BackBuildingViewController> source )
		{
			// Clearing first drops pending entries; callers pass the full client set, so none is
			// lost.
			m_scheduled.Clear();
			foreach ( var v in source )
			{
				m_scheduled.Enqueue( v );
			}
		}

		void ProcessScheduled ()
		{
			var timer = new DispatchingTimer( 0.008f, 1 );
			// This stops when the timer is no longer valid, and the remaining clients wait for the
			// next LateUpdate.
			while ( m_scheduled.Count > 0 && timer.IsValid )
			{
				var client = m_scheduled.Dequeue();
				client.Apply();
			}
		}

		void LateUpdate ()
		{
			ProcessScheduled();

			UpdateCenterPos();

			var current		= GridCamera.Instance.transform.position;

			// The last position only updates while active, so the first active frame after a
			// camera move reschedules everything.
			if ( m_lastPos != current && isActive ) { ApplyAll(); m_lastPos = current; }

			if ( m_lineInstance.instance ) 
			{
				var newPos = centerWorldPos;
				// The line sits 100 units beyond the camera along z.
				newPos.z = GridCamera.Instance.transform.position.z + 100f;

				m_lineInstance.instance.transform.position = newPos;
			}
		}

		#endregion

		void UpdateCenterPos ()
		{
			// This is horizontally centred at 20% of screen height; for example, 1280x720 gives
			// (640,144).
			var screenCenter	= new Vector2 ( Screen.width * 0.5f, Screen.height * 0.2f ); 
			centerWorldPos		= GridCamera.Instance.ScreenToWorld ( screenCenter );
			centerGridPos		= GridFacade.WorldToGrid ( centerWorldPos );
		}

		#region Handler

		void Apply ( BackBuildingViewController controller )
		{
			controller.Apply();
		}

		#endregion
	}
}
