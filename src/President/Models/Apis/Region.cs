using President.Networking;

namespace President.Models.Apis
{
    /// <summary>
    /// Gets the region for each API, and is itself sent to the near region.
    /// </summary>
    [EntryPoint("/settings/region", "APIごとのリージョンを取得します", "near")]
    public class Region : Api<RegionModel>
    {
    }
}
