/*
 * Loads an asset index named by the version info and stores it as the current index for that name.
 * It saves the version info and raises the change event with the old and new index, then reports
 * success or failure to onComplete.
 */
namespace President {
	using President.Assets;
	using System;
	
	public partial class AssetVersionManager : Singleton<AssetVersionManager>	{
		
		public void LoadAndSaveIndexVersion(IndexVersionInfo versionInfo, Action<bool> onComplete)
		{
			// A null holder reports a failed result, as does a null asset; a loaded asset
			// reports success.
			LoadIndexVersion(versionInfo, (holder)=>{
				// The loading counter is decremented on every result, including a failure.
				--loadingCount;
				
				if (holder != null)
				{
					if (holder.asset != null)
					{
						AssetIndex lastVersion = null;
						// On the first load of this name, lastVersion stays null, and the event
						// receives null as the old index.
						m_versions.TryGetValue(versionInfo.name, out lastVersion);
						
						var newVersion = ((AssetIndexContainer)holder.asset).assetIndex;
						m_versions[versionInfo.name] = newVersion;
						// The index object is kept in m_versions after its holder is released.
						holder.Release("asset version");
						
						SaveIndexVersion(versionInfo);
						onIndexVersionChanged(versionInfo.name, lastVersion, newVersion);
						
						onComplete.SafeInvoke(true);
					}
					else
					{
						holder.Release("asset version");
						logger.Error("index load failed:{0}", versionInfo.name);
						onComplete.SafeInvoke(false);
					}
				}
				else
				{
					logger.Error("index load failed:{0}", versionInfo.name);
					onComplete.SafeInvoke(false);
				}
			});
		}
		
	}
}
