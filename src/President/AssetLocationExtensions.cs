/*
 * Shortcut that asks the AssetVersionManager singleton for a location's latest version.
 */
namespace President
{
	public static class AssetLocationExtensions
	{
		public static int GetLatestVersion(this AssetLocation location)
		{
			return Singleton<AssetVersionManager>.Instance.GetLatestVersion(location);
		}
	}
}
