using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Assets
{
	/// <summary>
	/// Fetches asset bundles into the cache ahead of their use (the city's buildings and area, the
	/// areas a level opens, the panels' atlases) so that they load at once later. isLoading and
	/// progresses report the downloads started since the last Reset.
	/// </summary>
	public static class AssetPreDownloader
	{
		private static List<AssetDownloadingContext> s_contexts = new List<AssetDownloadingContext>();
		private static int s_loading;

		public static bool isLoading
		{
			get { return s_loading > 0; }
		}

		public static IProgressable[] progresses
		{
			get { return s_contexts.Cast<IProgressable>().ToArray(); }
		}

		public static void Reset()
		{
			s_contexts.Clear();
		}

		/// <summary>
		/// background lowers the download's priority below the assets needed now.
		/// </summary>
		public static void Download(AssetLocation location, bool background = false)
		{
			if (location == null) return;

			var target = background ? AssetLocation.PreDownload(location, LoadingPriority.LOW) : location;
			s_loading++;
			var context = SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(target, succeeded => s_loading--);
			s_contexts.Add(context);
		}

		/// <summary>
		/// The area's map and the assets of every building in the city.
		/// </summary>
		public static void Download(UserModel user, Buildings buildings, AreaModel area)
		{
			if (area != null)
			{
				Download(area.def.assetLocation);
			}
			PreDownloadBuildings(buildings);
		}

		/// <summary>
		/// The maps of the areas that open at the given level.
		/// </summary>
		public static void Download(LevelDef level, bool background)
		{
			if (level == null) return;

			foreach (var area in Def<AreaDef>.GetAll().Where(x => x.openLevel == level.id))
			{
				Download(area.assetLocation, background);
			}
		}

		public static void PreDownloadBuildings(Buildings buildings)
		{
			foreach (var building in buildings)
			{
				foreach (var assets in building.GetRequiredAssets())
				{
					Download(assets.first);
					Download(assets.second);
				}
			}
		}

		/// <summary>
		/// The icons of the missions, loaded once so that their atlases are in the cache.
		/// </summary>
		public static void PreDownloadMissionIcons(bool background)
		{
			foreach (var mission in Def<MissionDef>.GetAll())
			{
				var icon = mission.GetIcon();
				if (icon == null) continue;

				s_loading++;
				icon.Load(holder => {
					s_loading--;
					if (holder != null) holder.RequestRelease("default");
				});
			}
		}
	}
}
