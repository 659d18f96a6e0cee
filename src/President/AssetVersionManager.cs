/*
 * Tracks the asset index of each directory and the version numbers that decide when bundles and
 * indexes need refreshing. The server's version list arrives through UpdateAssetVersionInfo.
 * LoadAssetIndex then walks that list and fetches a new index for each entry that is newer than
 * the version saved in PlayerPrefs or not yet held in m_versions. The "Def" entry comes from a
 * DefIndex request or a stored prefetched copy, and the others come as idx bundles through
 * AssetLoader. Each fetched index replaces the old one, its version is saved, and OnIndexUpdated
 * fires with the old and new index.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using President.Assets;
using President.Models.Apis;
using President.Networking;
using President.Models;

using Core;

namespace President
{
	public partial class AssetVersionManager : Singleton<AssetVersionManager>
	{
		/// <summary>
		/// Index per directory name; GetEntry looks up a location's file name in the index of its
		/// directory.
		/// </summary>
		protected Dictionary<string, AssetIndex> m_versions;

		private Logger logger;
		public static readonly string VERSION_FILE_EXTENTION = ".version";

		public AssetVersionManager()
		{
			logger = new Logger("asset.version");

			m_versions = new Dictionary<string, AssetIndex>();

			m_versionInfoList = new List<AssetVersionInfo>();

			// -1 marks that no prefetched Def index is held.
			m_prefetchedDefIndexVersion = -1;

			OnIndexUpdated = (name, old, current) => { };
		}

		public event Action<string, AssetIndex, AssetIndex> OnIndexUpdated;

		private List<AssetVersionInfo> m_versionInfoList;

		/// <summary>
		/// Counts index loads in flight, plus one while LoadAssetIndex is still starting them;
		/// isLoading is true while it is above zero.
		/// </summary>
		private int loadingCount;

		private int m_prefetchedDefIndexVersion;

		private AssetIndex m_prefetchedDefIndex;

		public bool isLoading { get { return loadingCount > 0; } }

		public bool autoUpdate { get; set; }

		public void RequestUpdateIndex(Action<bool> onComplete)
		{
			// While autoUpdate is off, UpdateAssetVersionInfo only stores the list; it is turned
			// back on when the index load reports completion.
			autoUpdate = false;

			new AssetBundleVersion().RequestWithRetry((error, none) =>
			{
				if (error.hasError || m_versionInfoList.Count == 0)
				{
					onComplete(false);
				}
				else
				{
					LoadAssetIndex(succeeded =>
					{
						onComplete(succeeded);
						autoUpdate = true;
					});
				}
			}, 3, 0, 30);
		}

		/// <summary>
		/// Changes only the in-memory entry and saves nothing, so the value lasts until the index
		/// for that directory is replaced.
		/// </summary>
		public void SetVersionOnlyCurrentSession(AssetLocation location, int version)
		{
			AssetIndex.Entry entry;
			entry = GetEntry(location);
			if (entry != null)
				entry.version = version;
		}

		public void DeleteCache(AssetLocation location)
		{
			if (File.Exists(location.cachePath))
				File.Delete(location.cachePath);
			if (File.Exists(location.cachePath + VERSION_FILE_EXTENTION))
				File.Delete(location.cachePath + VERSION_FILE_EXTENTION);
			SingletonBehaviour<AssetDownloader>.Instance.DeleteCache(location);
		}

		/// <summary>
		/// Index locations read the saved index version. Bundles read a 4-byte int from the
		/// ".version" file next to their cache file, or get -1 if that file is absent.
		/// </summary>
		int GetCachedVersion(AssetLocation location)
		{
			if (location.type == AssetLocation.Type.INDEX)
			{
				return GetIndexVersion(location.directory);
			}
			else
			{
				var cachePath = location.cachePath;
				var version = -1;
				if (File.Exists(cachePath + VERSION_FILE_EXTENTION))
				{
					using (var fs = new BinaryReader(File.OpenRead(cachePath + VERSION_FILE_EXTENTION)))
					{
						version = fs.ReadInt32();
					}
				}

				return version;
			}
		}

		/// <summary>
		/// With a file system, cached 3 against latest 5 gives true, and a missing version file
		/// (-1) is older than any latest version of 0 or more. Without one, Unity's Caching decides
		/// by URL and version.
		/// </summary>
		public bool UpdateAvailable(AssetLocation location)
		{
			if (PlatformConstants.useFileSystem)
			{
				var latestVersion = GetLatestVersion(location);
				var cachedVersion = GetCachedVersion(location);

				return cachedVersion < latestVersion;
			}
			else
			{
				return !Caching.IsVersionCached(location.url, location.GetLatestVersion());
			}
		}

		public int GetLatestVersion(AssetLocation location)
		{
			if (location.type == AssetLocation.Type.INDEX)
			{
				// Index locations are found in the server list by directory name; an unknown name
				// yields version 0.
				var info = m_versionInfoList.Find(x => x.name == location.directory);
				return (info == null) ? 0 : info.version;
			}
			else
			{
				var entry = GetEntry(location);
				// A bundle with no index or no entry in it also yields 0.
				return (entry == null) ? 0 : entry.version;
			}
		}

		public int GetVersionForDirectory(string dir)
		{
			var info = m_versionInfoList.Where(x => x.name == dir).FirstOrDefault();
			return info != null ? info.version : 0;
		}

		private AssetIndex.Entry GetEntry(AssetLocation location)
		{
			AssetIndex index;
			if (m_versions.TryGetValue(location.directory, out index))
			{
				return index.Get(location.fileName);
			}

			return null;
		}

		public string[] GetIds(string directoryName)
		{
			AssetIndex index;
			if (m_versions.TryGetValue(directoryName, out index))
				return index.getIds();

			return null;
		}

		public void UpdateAssetVersionInfo(List<AssetVersionInfo> versionInfoList)
		{
			m_versionInfoList = versionInfoList;
			// Gives "Def" key 0 and every other name 1, so the Def index is requested first;
			// List.Sort is not stable, so the others may change order.
			m_versionInfoList.Sort((x, y) => (x.name == "Def" ? 0 : 1) - (y.name == "Def" ? 0 : 1));

			if (autoUpdate)
				LoadAssetIndex();
		}

		/// <summary>
		/// Returns the contexts of loads started through AssetLoader. When the list is empty it
		/// returns null and onComplete gets false.
		/// </summary>
		public List<AssetLoadingContext> LoadAssetIndex(Action<bool> onComplete=null, Action<string> onPartialComplete=null)
		{
			if (m_versionInfoList.Count > 0)
			{
				var contexts = new List<AssetLoadingContext>();
				var succeeded = true;
				// The extra count held during the loop keeps loads that complete synchronously
				// from reporting completion before every entry has been started.
				++loadingCount;
				foreach (var pInfo in m_versionInfoList)
				{
					var context = UpdateVersion(pInfo, s => { 
						SafeInvokeExtensions.SafeInvoke(onPartialComplete, pInfo.name);

						// Once any entry reports failure, succeeded stays false.
						succeeded = succeeded && s;
						if (loadingCount <= 0) SafeInvokeExtensions.SafeInvoke(onComplete, succeeded);
					});
					if (context != null)
						contexts.Add(context);
				}
				--loadingCount;

				if (loadingCount <= 0) SafeInvokeExtensions.SafeInvoke(onComplete, succeeded);

				return contexts;
			}

			SafeInvokeExtensions.SafeInvoke(onComplete, false);
			return null;
		}

		private AssetLoadingContext UpdateVersion(AssetVersionInfo versionInfo, Action<bool> onComplete)
		{
			var currentVersion = LoadIndexVersion(versionInfo);
			// Example: saved version 4 and server version 5 trigger a download; equal versions
			// download only when the directory has no index in memory yet, as after a restart.
			if (versionInfo.version > currentVersion || !m_versions.ContainsKey(versionInfo.name))
			{
				if (versionInfo.name == "Def")
					return DownloadAssetDefIndex(versionInfo, onComplete);
				else
					return DownloadAssetIndex(versionInfo, onComplete);
			}
			SafeInvokeExtensions.SafeInvoke(onComplete, true);

			return null;
		}

		void StorePrefetchedDefIndex(int version, AssetIndex index)
		{
			m_prefetchedDefIndexVersion = version;
			m_prefetchedDefIndex = index;
		}

		public void PrefetchDefIndex()
		{
			try
			{
				// Reads a Def index kept from an earlier run as Base64 of its serialized bytes;
				// any error is logged and leaves no prefetched index.
				int version = PlayerPrefs.GetInt("__PREFETCHED_DEF_INDEX_VERSION", -1);
				string prefetchedDefIndex = PlayerPrefs.GetString("__PREFETCHED_DEF_INDEX", null);
				if (version != -1 && prefetchedDefIndex != null)
				{
					AssetIndex index = Serializer.Deserialize<AssetIndex>(Convert.FromBase64String(prefetchedDefIndex));
					StorePrefetchedDefIndex(version, index);
				}
			}
			catch (Exception e)
			{
				ExceptionDebugger.DetectUnsupportedException(e);
				Debug.LogError(e);
			}
		}

		void StoreDefIndex(int version, AssetIndex index)
		{
			try
			{
				// Stored as Base64 text because PlayerPrefs holds strings, not raw bytes.
				PlayerPrefs.SetString("__PREFETCHED_DEF_INDEX", Convert.ToBase64String(Serializer.Serialize(index)));
				PlayerPrefs.SetInt("__PREFETCHED_DEF_INDEX_VERSION", version);
			}
			catch (Exception e)
			{
				ExceptionDebugger.DetectUnsupportedException(e);
				Debug.LogError(e);
			}
		}

		AssetLoadingContext DownloadAssetDefIndex(AssetVersionInfo versionInfo, Action<bool> onComplete)
		{	
			loadingCount++;

			// A prefetched copy of the same version is used instead of a request; the count taken
			// above is given back at once so it stays balanced.
			if(versionInfo.version == m_prefetchedDefIndexVersion)
			{
				loadingCount--;
				ProcessDefIndex(versionInfo, m_prefetchedDefIndex);
				onComplete(true);
				return null;
			}

			new DefIndex(versionInfo.version).Request((e, r) =>
			{
				loadingCount--;
				if (e.hasError || r == null || r.assetIndex == null)
				{
					onComplete(false);
					return;
				}
				ProcessDefIndex(versionInfo, r.assetIndex);
				StoreDefIndex(versionInfo.version, r.assetIndex);
				onComplete(true);
			});

			// Both paths return null, because the Def index does not go through AssetLoader and so
			// has no context.
			return null;
		}

		private void ProcessDefIndex(AssetVersionInfo versionInfo, AssetIndex rIndex)
		{
			AssetIndex oldIndex = null;
			m_versions.TryGetValue(versionInfo.name, out oldIndex);

			AssetIndex index = rIndex;
			m_versions[versionInfo.name] = index;
			SaveIndexVersion(versionInfo);

			OnIndexUpdated(versionInfo.name, oldIndex, index);
		}

		private AssetLoadingContext DownloadAssetIndex(AssetVersionInfo versionInfo, Action<bool> onComplete)
		{
			var loc = AssetLocation.AssetIndex(versionInfo.name, "idx");
			loadingCount++;
			return SingletonBehaviour<AssetLoader>.Instance.LoadAsset(loc, (holder) => {
				--loadingCount;

				var indexContainer = (AssetIndexContainer)holder.asset;
				AssetIndex index = null;
				m_versions.TryGetValue(versionInfo.name, out index);

				var newIndex = indexContainer.assetIndex;
				m_versions[versionInfo.name] = newIndex;

				SaveIndexVersion(versionInfo);

				OnIndexUpdated(versionInfo.name, index, newIndex);

				// Released once the new index has been taken into m_versions.
				holder.RequestRelease();

				onComplete.SafeInvoke(true);
			}, "asset version", 0);
		}

		void SaveIndexVersion(AssetVersionInfo versionInfo)
		{
			// Saved at once so the version survives a restart.
			PlayerPrefs.SetInt(GetSaveKey(versionInfo.name), versionInfo.version);
			PlayerPrefs.Save();
		}

		int LoadIndexVersion(AssetVersionInfo versionInfo)
		{
			return GetIndexVersion(versionInfo.name);
		}

		public int GetIndexVersion(string name)
		{
			return PlayerPrefs.GetInt(GetSaveKey(name), 0);
		}

		public string GetSaveKey(string name)
		{
			// The key is the name itself, so "Def" is saved under "Def".
			return name;
		}
	}
}
