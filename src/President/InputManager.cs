/*
 * Wraps touches in a mutable Touch class and, on each unlocked frame, emulates touches from input
 * devices. The left mouse button drives m_lastTouch through Began, Moved and Ended. The Fire2
 * button drives m_secondaryTouch at the screen centre. Escape calls OnBack only when the BACK
 * feature is on, a non-pseudo session exists and no tutorial is processing. Instance creates a
 * persistent GameObject on first use in play mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using Core;
using President.Grid;
using President.Tutorial;

namespace President {
	public class Touch {
		public Vector2 deltaPosition;
		public float deltaTime;
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public int tapCount;

		public Touch() {}

		public Touch(UnityEngine.Touch t) {
			deltaPosition = t.deltaPosition;
			deltaTime = t.deltaTime;
			fingerId = t.fingerId;
			phase = t.phase;
			position = t.position;
			tapCount = t.tapCount;
		}

		public float lastTime;
	}

	public class InputManager : MonoBehaviour, ILockable {
		Touch m_lastTouch;
		Touch m_secondaryTouch;

		static InputManager instance;
		public static bool hasInstance { get { return instance != null; } }
		public static InputManager Instance {
			get {
				// Returns null outside play mode, so no GameObject is created while not playing.
				if (!Application.isPlaying) {
					return null;
				}

				if (instance == null) {
					var collector = new GameObject("InputManager");
					instance = collector.AddComponent<InputManager>();
					DontDestroyOnLoad(collector);
				}

				return instance;
			}
		}

		/// <summary>
		/// A counter shared by both emulated touches, so each new press gets a fresh id, starting
		/// at 1.
		/// </summary>
		int m_fingerId = 1;

		public Action OnBack = () => {};

		Locker m_locker = new Locker();
		public Locker locker { get { return m_locker; } }

		public static Touch[] touches { get { return Instance.GetTouches(); } }

		public Touch[] GetTouches() {
			var list = new List<Touch>();
			// Returns only real device touches; the mouse and Fire2 emulations are not included
			// here.
			foreach (var t in Input.touches) {
				list.Add(new Touch(t));
			}
			return list.ToArray();
		}

		void UpdateSecondaryTouch() {
			bool hasSecondaryTouch = m_secondaryTouch != null;
			if (!hasSecondaryTouch && Input.GetButton("Fire2")) {
				m_secondaryTouch = new Touch();
				m_secondaryTouch.fingerId = m_fingerId++;
				m_secondaryTouch.phase = TouchPhase.Began;
				m_secondaryTouch.position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
				m_secondaryTouch.deltaTime = 0f;
				m_secondaryTouch.lastTime = Time.time;
			}
			else if (hasSecondaryTouch && !Input.GetButton("Fire2")) {
				// A release takes two frames: the first marks the touch Ended and the next clears
				// it, so a reader sees Ended for one frame.
				if (m_secondaryTouch.phase == TouchPhase.Ended) {
					m_secondaryTouch = null;
				}
				else {
					m_secondaryTouch.phase = TouchPhase.Ended;
				}
			}
		}

		void Update() {
			// While locked, the emulated touches keep their current phase and Escape is ignored.
			if (LockExtensions.IsLocked(this)) {
				return;
			}

			UpdateSecondaryTouch();

			var hasLastTouch = m_lastTouch != null;
			if (!hasLastTouch && Input.GetMouseButton(0)) {
				m_lastTouch = new Touch();
				m_lastTouch.fingerId = m_fingerId++;
				m_lastTouch.phase = TouchPhase.Began;
				m_lastTouch.position = Input.mousePosition;
				m_lastTouch.deltaTime = 0f;
				m_lastTouch.lastTime = Time.time;
			}
			else if (hasLastTouch && Input.GetMouseButton(0)) {
				m_lastTouch.phase = TouchPhase.Moved;
				// The delta is computed before position is overwritten. deltaTime is the time
				// since the previous update of this touch.
				m_lastTouch.deltaPosition = (Vector2)Input.mousePosition - m_lastTouch.position;
				m_lastTouch.position = Input.mousePosition;
				m_lastTouch.deltaTime = Time.time - m_lastTouch.lastTime;
				m_lastTouch.lastTime = Time.time;
			}
			else if (hasLastTouch && !Input.GetMouseButton(0)) {
				if (m_lastTouch.phase == TouchPhase.Ended) {
					m_lastTouch = null;
				}
				else {
					m_lastTouch.phase = TouchPhase.Ended;
					// As with Moved, the delta and deltaTime are taken before the position and
					// lastTime values are replaced.
					m_lastTouch.deltaPosition = (Vector2)Input.mousePosition - m_lastTouch.position;
					m_lastTouch.deltaTime = Time.time - m_lastTouch.lastTime;
					m_lastTouch.position = Input.mousePosition;
				}
			}

			if (Input.GetKeyDown(KeyCode.Escape) && SingletonBehaviour<GridFacade>.Instance.features[FeatureType.BACK]) {
				var session = Session.current;
				if (session != null && !session.isPseudo) {
					if (!SingletonBehaviour<TutorialController>.Instance.processing) {
						OnBack();
					}
				}
			}
		}
	}
}
