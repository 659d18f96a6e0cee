using System.Collections.Generic;
using System.Linq;
using President.Assets;
using President.Models;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Base of the steps that fetch asset bundles into the cache ahead of a later step. The
    /// downloads run in the background, so the tutorial goes on at once.
    /// </summary>
    public abstract class PreDownloadInstruction : TutorialInstruction
    {
        protected static void Download(IEnumerable<AssetLocation> locations)
        {
            foreach (var location in locations)
            {
                AssetPreDownloader.Download(location, true);
            }
        }

        /// <summary>
        /// The building's sprites and materials in both rotations.
        /// </summary>
        protected static IEnumerable<AssetLocation> GetAssets(BuildingDef building)
        {
            return building.GetAllAssets().SelectMany(x => new[] { x.first, x.second });
        }
    }

    /// <summary>
    /// Fetches the list of gachas from the server and downloads the buildings the given gacha can
    /// give, so the draw shows its building without waiting.
    /// </summary>
    [SubClass(TutorialInstructionType.PREDOWNLOAD_GACHA)]
    public class PreDownloadGachaInstruction : PreDownloadInstruction
    {
        [SerializableField("gachaId")]
        private int m_gachaId;

        public override void Execute(TutorialController controller)
        {
            Singleton<HttpManager>.Current.GachaList((e, m) =>
            {
                if (e.hasError) return;
                foreach (var gacha in m.gachas.Where(x => x.id == m_gachaId))
                {
                    Download(gacha.gachaItems.SelectMany(x => GetAssets(x.building)));
                }
            });
        }
    }

    [SubClass(TutorialInstructionType.PREDOWNLOAD_BUILDING)]
    public class PreDownloadBuildingInstruction : PreDownloadInstruction
    {
        [SerializableField("buildings")]
        private List<Def<BuildingDef>.Ref> m_buildings;

        public override void Execute(TutorialController controller)
        {
            Download(m_buildings.SelectMany(x => GetAssets(x.Value)));
        }
    }

    /// <summary>
    /// Downloads the atlases of the buildings' icons, as the store shows them.
    /// </summary>
    [SubClass(TutorialInstructionType.PREDOWNLOAD_BUILDING_ICON)]
    public class PreDownloadBuildingIconInstruction : PreDownloadInstruction
    {
        [SerializableField("buildings")]
        private List<Def<BuildingDef>.Ref> m_buildings;

        public override void Execute(TutorialController controller)
        {
            Download(m_buildings.Select(x => x.Value.icon.location));
        }
    }
}
