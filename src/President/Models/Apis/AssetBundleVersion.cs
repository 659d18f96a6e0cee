/*
 * Parameterless asset bundle version request that uses the default key and reads the reply as
 * None.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint("/asset-bundle/version")]
	[Networking.UseDefaultKey]
	public class AssetBundleVersion : Networking.Api<None>
	{
		#region constructor
		
		public AssetBundleVersion()
		{
		}

		#endregion	// constructor
	}
}
