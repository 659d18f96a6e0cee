// Stand-in for the Unity engine (the device): Input with the touches, mouse and keys that the device stand-in sets, Screen, SystemInfo, TouchScreenKeyboard, Touch and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	// What the device stand-in sets between frames becomes the state of the next frame; GetXDown/Up
	// compare a frame's state with the frame before it (frames counted by Time.frameCount). Queued
	// touches are a finger's frames (press, hold, move, lift): each frame takes the next, and a finger
	// that follows what the screen shows gives each of its frames as that frame comes. As on a phone,
	// the first touch is also the mouse: button 0 held until its Ended frame, mousePosition its position.
	public static class Input
	{
		private static readonly HashSet<string> s_pendingHeld = new HashSet<string>();
		private static HashSet<string> s_held = new HashSet<string>();
		private static HashSet<string> s_prevHeld = new HashSet<string>();
		private static Touch[] s_pendingTouches;
		// a frame's touches, or a finger's frames given as they come
		private static readonly Queue<object> s_queuedTouches = new Queue<object>();
		private static Touch[] s_touches = new Touch[0];
		private static int s_frame = -1;

		// Called by the player loop at the start of each frame, and by the readers.
		internal static void Roll()
		{
			int frame = Time.frameCount;
			if (frame == s_frame) return;
			// a frame that nobody looked at held the pending state too
			s_prevHeld = frame == s_frame + 1 ? s_held : new HashSet<string>(s_pendingHeld);
			s_held = new HashSet<string>(s_pendingHeld);
			s_touches = s_pendingTouches ?? NextQueued();
			s_pendingTouches = null;
			if (s_touches.Length > 0)
			{
				mousePosition = s_touches[0].position;
				if (s_touches[0].phase != TouchPhase.Ended && s_touches[0].phase != TouchPhase.Canceled) s_held.Add("mouse0");
			}
			s_frame = frame;
		}

		// The player loop starts again (tests): no touch goes on into it.
		internal static void Reset()
		{
			s_pendingTouches = null;
			s_queuedTouches.Clear();
			s_frame = -1;
		}

		private static Touch[] NextQueued()
		{
			while (s_queuedTouches.Count > 0)
			{
				if (s_queuedTouches.Peek() is IEnumerator<Touch[]> finger)
				{
					if (finger.MoveNext()) return finger.Current ?? new Touch[0];
					s_queuedTouches.Dequeue();
				}
				else return (Touch[])s_queuedTouches.Dequeue();
			}
			return new Touch[0];
		}

		private static bool Held(string name) { Roll(); return s_held.Contains(name); }
		private static bool Down(string name) { Roll(); return s_held.Contains(name) && !s_prevHeld.Contains(name); }
		private static bool Up(string name) { Roll(); return !s_held.Contains(name) && s_prevHeld.Contains(name); }

		// --- set by the device stand-in ---
		public static void SetMouseButton(int button, bool held) { Set("mouse" + button, held); }
		public static void SetKey(KeyCode key, bool held) { Set("key" + (int)key, held); }
		public static void SetButton(string buttonName, bool held) { Set("button" + buttonName, held); }
		// the touches of the next frame only
		public static void SetTouches(params Touch[] touches) { s_pendingTouches = touches ?? new Touch[0]; }
		// the touches of the frames after those already queued, one set a frame
		public static void QueueTouches(params Touch[][] frames) { foreach (var f in frames) s_queuedTouches.Enqueue(f ?? new Touch[0]); }
		// then the frames of a finger that moves as it sees the screen, each taken when its frame comes
		public static void QueueTouches(IEnumerable<Touch[]> frames) { s_queuedTouches.Enqueue(frames.GetEnumerator()); }
		// a finger that moves as it sees the screen counts one until it is lifted
		public static int queuedTouchFrames => s_queuedTouches.Count;

		private static void Set(string name, bool held)
		{
			if (held) s_pendingHeld.Add(name); else s_pendingHeld.Remove(name);
		}

		// --- read by the game ---
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static bool GetMouseButton(int button) => Held("mouse" + button);
		public static bool GetMouseButtonDown(int button) => Down("mouse" + button);
		public static bool GetMouseButtonUp(int button) => Up("mouse" + button);
		public static bool GetKeyDown(KeyCode key) => Down("key" + (int)key);
		public static bool GetButton(string buttonName) => Held("button" + buttonName);

		public static Touch[] touches { get { Roll(); return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { Roll(); return s_touches.Length; } }
		public static Touch GetTouch(int index) { Roll(); return s_touches[index]; }
	}

	// A phone held upright; the device stand-in may set another size.
	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Desktop";
		public static int systemMemorySize { get; set; } = 4096;
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
	}

	// Typed text reaches the keyboard last opened through the device stand-in (Type): the text shows while
	// the keyboard is up for a frame, then the keyboard is done and goes (active false), as a phone's returns it.
	public class TouchScreenKeyboard
	{
		private static TouchScreenKeyboard s_last;
		private bool m_active, m_done;
		private int m_doneFrame = int.MaxValue;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			// a phone's keyboard holds an empty text when given none
			return s_last = new TouchScreenKeyboard { text = text ?? "", active = true };
		}

		// --- set by the device stand-in: false when no keyboard is up ---
		public static bool Type(string text)
		{
			var k = s_last;
			if (k == null || !k.active) return false;
			k.text = text;
			k.m_doneFrame = Time.frameCount + 2;
			return true;
		}

		public string text { get; set; }
		public bool active { get { return m_active && !done; } set { m_active = value; } }
		public bool done { get { return m_done || Time.frameCount >= m_doneFrame; } set { m_done = value; } }
		public bool wasCanceled { get; set; }
	}
}
