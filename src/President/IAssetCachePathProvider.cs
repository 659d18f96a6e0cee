/*
 * Maps an AssetLocation to the string path used for its cache.
 */
namespace President
{
    public interface IAssetCachePathProvider
    {
        string GetCachePath(AssetLocation location);
    }
}
