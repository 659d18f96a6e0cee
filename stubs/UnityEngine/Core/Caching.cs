// Stand-in for the Unity engine (UnityEngine.Caching): the player's asset-bundle cache, which holds nothing (bundles are read from memory).
namespace UnityEngine
{
	public static class Caching
	{
		public static bool IsVersionCached(string url, int version) { return false; }
	}
}
