// Stand-in for the Unity engine (UnityEngine.Debug): the drawing calls, which draw nothing.
namespace UnityEngine
{
	public static partial class Debug
	{
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
