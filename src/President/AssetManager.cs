using System;
using System.Collections;

namespace President
{
	/// <summary>
	/// Kinds of data that AssetManager finds by name.
	/// </summary>
	public enum AssetType
	{
		Def
	}

	/// <summary>
	/// Finds data files by kind and name and reads their bytes from the asset cache, downloading
	/// the latest version first. The master data (Def) are the files "Def/&lt;name&gt;" of the
	/// asset host, versioned by the Def index.
	/// </summary>
	public class AssetManager
	{
		private static AssetManager s_instance = new AssetManager();

		public static AssetManager instance
		{
			get { return s_instance; }
		}

		public static AssetManager Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// Where a file lives; asset holds its bytes once loaded (null when it could not be had).
		/// </summary>
		public class Location
		{
			public Location(AssetLocation location)
			{
				this.location = location;
			}

			public AssetLocation location { get; private set; }

			public object asset { get; set; }
		}

		/// <summary>
		/// A load in progress: its coroutine is run by the caller.
		/// </summary>
		public class Request
		{
			private IEnumerator m_routine;

			public Request(IEnumerator routine)
			{
				m_routine = routine;
			}

			public IEnumerator AsCoroutine()
			{
				return m_routine;
			}
		}

		public Location GetLocation(AssetType type, string name)
		{
			switch (type)
			{
				case AssetType.Def:
					return new Location(AssetLocation.DefBundle("Def", name));
				default:
					throw new ArgumentException("unknown asset type: " + type);
			}
		}

		public Request LoadBinary(Location location, bool dontUseCache)
		{
			return new Request(_LoadBinary(location, dontUseCache));
		}

		IEnumerator _LoadBinary(Location location, bool dontUseCache)
		{
			var loc = location.location;
			location.asset = null;

			if (dontUseCache)
			{
				Singleton<AssetVersionManager>.Instance.DeleteCache(loc);
			}

			bool? downloaded = null;
			SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(loc, succeeded => downloaded = succeeded);
			while (!downloaded.HasValue)
			{
				yield return null;
			}
			if (!downloaded.Value)
			{
				yield break;
			}

			var done = false;
			byte[] bytes = null;
			ThreadPoolWrapper.QueueUserWorkItem(ignore => {
				try
				{
					bytes = SingleAssetBundleHolder.Decompress(loc.cachePath, loc.encryption);
				}
				catch (Exception e)
				{
					ExceptionDebugger.DetectUnsupportedException(e);
				}
				finally
				{
					done = true;
				}
			});
			while (!done)
			{
				yield return null;
			}

			location.asset = bytes;
		}
	}
}
