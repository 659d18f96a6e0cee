/*
 * Describes one asset bundle by directory, file name, load type, expected asset type, priority,
 * and flags for encryption, cleanup and unused-asset unloading. Public factory methods pick the
 * combination for each kind of bundle. url and cachePath are asked of the AssetDownloader
 * singleton. Equality, hashing and ordering all go through hash, which is the url, so two
 * locations match when the downloader gives them the same URL.
 */
using UnityEngine;
using System;
using System.IO;

namespace President
{
	public class AssetLocation : IEquatable<AssetLocation>, IComparable<AssetLocation>
	{
		/// <summary>
		/// Lazily filled caches for url, partialPath and baseName; once set, each is reused for the
		/// life of the object.
		/// </summary>
		private string m_url;
		private string m_partialPathWithSuffix;
		private string m_baseName;

		public enum Type
		{
			ASSET_BUNDLE,
			ASSET_BUNDLE_AUTORELEASE,
			MULTI_ASSET_BUNDLE,
			INDEX
		}

		/// <summary>
		/// The one constructor that sets every property; the optional arguments default to MIDDLE
		/// priority with all flags false.
		/// </summary>
		private AssetLocation(Type type, string directory, string fileName, System.Type assetType, LoadingPriority priority = LoadingPriority.MIDDLE, bool encryption = false, bool dontCleanup = false, bool unloadUnusedAssets = false)
		{
			this.type = type;
			this.assetType = assetType;
			this.directory = directory;
			this.fileName = fileName;
			this.priority = priority;
			this.encryption = encryption;
			this.dontCleanup = dontCleanup;
			this.unloadUnusedAssets = unloadUnusedAssets;
		}

		/// <summary>
		/// A plain asset bundle in the given directory.
		/// </summary>
		public AssetLocation(string directory, string fileName) : this(Type.ASSET_BUNDLE, directory, fileName, typeof(object))
		{
		}

		public bool isCached
		{
			get
			{
				return SingletonBehaviour<AssetDownloader>.Instance.IsCached(this);
			}
		}

		public bool isExistStreamingAssets
		{
			get
			{
				// Reports false for every location.
				return false;
			}
		}

		public string url
		{
			get
			{
				// Fetched from the downloader on first read and kept, so this instance returns the
				// same URL afterwards.
				return m_url ?? (m_url = SingletonBehaviour<AssetDownloader>.Instance.GetURL(this));
			}
		}

		public string cachePath
		{
			get
			{
				// Not cached: the downloader is asked again on every read.
				return ((IAssetCachePathProvider)SingletonBehaviour<AssetDownloader>.Instance).GetCachePath(this);
			}
		}

		public override string ToString()
		{
			return directory + "/" + fileName;
		}
		
		public System.Type assetType { get; private set; }

		public Type type { get; private set; }

		public string partialPath
		{
			get
			{
				// With the empty suffix, directory "chara" and file "a01" give "chara/a01".
				return m_partialPathWithSuffix ?? (m_partialPathWithSuffix = directory + "/" + fileName + suffix);
			}
		}

		public string directory { get; private set; }

		public string fileName { get; private set; }

		public string suffix { get { return string.Empty; } }

		public string hash { get { return url; } }

		public string baseName
		{
			get
			{
				// For fileName "bgm_01.unity3d" this gives "bgm_01".
				return m_baseName ?? (m_baseName = Path.GetFileNameWithoutExtension(fileName));
			}
		}

		public LoadingPriority priority { get; private set; }

		public bool encryption { get; private set; }

		public bool dontCleanup { get; private set; }

		public bool unloadUnusedAssets { get;private set; }

		public static AssetLocation PrefabBundle(string directory, string filename)
		{
			return new AssetLocation(Type.ASSET_BUNDLE_AUTORELEASE, directory, filename, typeof(object), LoadingPriority.HIGH);
		}

		public static AssetLocation MapCharacterBundle(string directory, string filename)
		{
			// Same as PrefabBundle but with dontCleanup set.
			return new AssetLocation(Type.ASSET_BUNDLE_AUTORELEASE, directory, filename, typeof(object), LoadingPriority.HIGH, false, true);
		}

		public static AssetLocation MaterialBundle(string directory, string filename)
		{
			return new AssetLocation(Type.ASSET_BUNDLE_AUTORELEASE, directory, filename, typeof(object), LoadingPriority.HIGH);
		}

		public static AssetLocation SoundBundle(string directory, string filename, LoadingPriority priority = LoadingPriority.MIDDLE)
		{
			return new AssetLocation(Type.ASSET_BUNDLE_AUTORELEASE, directory, filename, typeof(AudioClip), priority);
		}

		public static AssetLocation BGMBundle(string directory, string filename, LoadingPriority priority = LoadingPriority.MIDDLE)
		{
			// Like SoundBundle but also sets unloadUnusedAssets.
			return new AssetLocation(Type.ASSET_BUNDLE_AUTORELEASE, directory, filename, typeof(AudioClip), priority, false, false, true);
		}
		
		public static AssetLocation BGMURLBundle(string directory, string filename, LoadingPriority priority = LoadingPriority.MIDDLE)
		{
			// A plain, non-autorelease bundle whose expected asset type is TextAsset.
			return new AssetLocation(Type.ASSET_BUNDLE, directory, filename, typeof(TextAsset), priority);
		}
		
		public static AssetLocation MultiPrefabBundle(string directory, string filename, LoadingPriority priority = LoadingPriority.MIDDLE)
		{
			return new AssetLocation(Type.MULTI_ASSET_BUNDLE, directory, filename, typeof(object), priority);
		}

		public static AssetLocation TextureBundle(string directory, string filename, LoadingPriority priority = LoadingPriority.MIDDLE)
		{
			// A non-autorelease texture bundle with dontCleanup set.
			return new AssetLocation(Type.ASSET_BUNDLE, directory, filename, typeof(Texture2D), priority, false, true);
		}

		public static AssetLocation DefBundle(string directory, string filename)
		{
			// The only factory that sets encryption to true itself; PreDownload copies the flag
			// from its source.
			return new AssetLocation(Type.ASSET_BUNDLE_AUTORELEASE, directory, filename, typeof(object), LoadingPriority.MIDDLE, true);
		}

		public static AssetLocation AssetIndex(string directory, string filename)
		{
			// For index locations the directory is the index name; AssetVersionManager looks up
			// their version by directory, not file name.
			return new AssetLocation(Type.INDEX, directory, filename, typeof(object));
		}

		public static AssetLocation PreDownload(AssetLocation loc, LoadingPriority priority)
		{
			// Copies type, names, asset type and encryption, but dontCleanup and
			// unloadUnusedAssets fall back to false.
			return new AssetLocation(loc.type, loc.directory, loc.fileName, loc.assetType, priority, loc.encryption);
		}

		public bool Equals(AssetLocation other)
		{
			// Two locations are equal when their URLs match, whatever their type or priority.
			return other != null && hash.Equals(other.hash);
		}

		public override int GetHashCode()
		{
			return hash.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as AssetLocation);
		}

		public int CompareTo(AssetLocation other)
		{
			// Orders by url with string.CompareTo, which is culture-sensitive; a null other throws
			// when its hash is read.
			return hash.CompareTo(other.hash);
		}

		public void ChangePriority(LoadingPriority priority)
		{
			// Priority is the only property that can change after construction.
			this.priority = priority;
		}
	}
}
