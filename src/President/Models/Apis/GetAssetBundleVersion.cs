/*
 * Parameterless request to the same asset bundle version path as AssetBundleVersion, using the
 * default key; the reply is read as Empty.
 */
namespace President.Models.Apis
{
	[Networking.UseDefaultKey]
	[Networking.EntryPoint( "/asset-bundle/version" )]
	public class GetAssetBundleVersion : Networking.Api<Empty>
	{
		#region constructor
		
		public GetAssetBundleVersion()
		{
		}

		#endregion	// constructor
	}
}
