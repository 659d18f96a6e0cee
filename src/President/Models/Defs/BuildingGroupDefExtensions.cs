/*
 * Reads a building's group number from the BuildingGroupIndexer of BuildingGroupDef; the int? is
 * null when the indexer returns no group for it.
 */
namespace President.Models.Defs
{
    #region BuildingDef拡張

    // between data and battle logic
    internal static class BuildingGroupDefExtensions
    {
        /// <summary>
        /// 建物のグループ番号を取得
        /// </summary>
        public static int? GetGroup(this IHasBuildingDef building)
        {
            var group = Def<BuildingGroupDef>.Indexer<BuildingGroupIndexer>().GetGroup(building);
            if (group != null) return group.group;
            return null;
        }
    }
    #endregion
}
