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
	// compare a frame's state with the frame before it (frames counted by Time.frameCount).
	public static class Input
	{
		private static readonly HashSet<string> s_pendingHeld = new HashSet<string>();
		private static HashSet<string> s_held = new HashSet<string>();
		private static HashSet<string> s_prevHeld = new HashSet<string>();
		private static Touch[] s_pendingTouches = new Touch[0];
		private static Touch[] s_touches = new Touch[0];
		private static int s_frame = -1;

		private static void Roll()
		{
			int frame = Time.frameCount;
			if (frame == s_frame) return;
			// a frame that nobody looked at held the pending state too
			s_prevHeld = frame == s_frame + 1 ? s_held : new HashSet<string>(s_pendingHeld);
			s_held = new HashSet<string>(s_pendingHeld);
			s_touches = s_pendingTouches;
			s_pendingTouches = new Touch[0];
			s_frame = frame;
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

	// Typed text reaches it through the device stand-in (text, done).
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			return new TouchScreenKeyboard { text = text, active = true };
		}

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
	}
}
