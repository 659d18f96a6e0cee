// Stand-in for the Unity engine (UnityEngine.Time): advanced by the PlayerLoop, one fixed step a frame.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
	}
}
