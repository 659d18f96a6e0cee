/*
 * Holds per-level purchase limits for building groups and computes how many of a building can
 * still be bought. Get and GetNext first find the building's group and return null when it has
 * none, then look up by level value and group in the level indexer. The first GetBuyableNum adds
 * area allowances to the record's cost. The second subtracts what the user already has placed,
 * stored and counted in other areas. Both use int.MaxValue to mean no limit.
 */
using System.Collections.Generic;
using System.Linq;
using Core;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class LevelBuildingGroupDef : Def<LevelBuildingGroupDef>, IStaticSerializable, ILevelable
    {
        [SerializableField("levelId")]
        protected Def<LevelDef>.Ref m_level;
        [SerializableField("groupId")]
        protected XorInt m_group;
        [SerializableField("cost")]
        protected XorInt m_cost;

        int ILevelable.GetValue() { return id; }
        int ILevelable.GetTargetValue() { return level.value; }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        object value = null;
		{
			value = dictionary["levelId"];
			m_level = new Def<LevelDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
		}
		{
			value = dictionary["groupId"];
			m_group = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["cost"];
			m_cost = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
public LevelDef level { get { return m_level.Value; } }
        public int group { get { return m_group; } }
        /// <summary>
        /// 1ユーザーの個数
        /// </summary>
        public int cost { get { return m_cost; } }

        public object tag { get { return group; } }

        /// <summary>
        /// 全ユーザー共通の購入可能な数を取得します。
        /// </summary>
        public static int GetBuyableNum(IHasBuildingDef building, LevelDef level)
        {
            var def = Get(level, building);
            if (def != null)
            {
                int areaAllowance = 0;
                // Area allowances count only outside multi sessions; in a multi session the limit
                // is just cost.
                if (!Session.current.isMulti)
                {
                    foreach (AreaDef areadef in Session.current.areas.GetAll().Select(x => x.def))
                        areaAllowance += (object)areadef.areaBuyableLimit == null ? 0 : AreaBuyableLimitModelExtentions.GetGroupCostCount(areadef.areaBuyableLimit, def);
                }

                // For example, a cost of 3 with two areas allowing 1 and 2 gives 6.
                return def.cost + areaAllowance;
            }
            // No record for this building and level, or no group at all, means no limit.
            return int.MaxValue;
        }

        /// <summary>
        /// 指定したユーザの購入可能な数を取得します。
        /// </summary>
        public static int GetBuyableNum(Buildings buildings, StorageBuildings storageBuildings, UserModel user, BuildingDef building, LevelDef level, List<OtherAreaBuildingModel> otherAreaBuildings)
        {
            var def = Get(level, building);
            if (def == null) return int.MaxValue;

            int groupNum = 0;
            // Only the first entry with a matching group counts; its cost is taken rather than
            // added to, and later matches are ignored.
            for (int i = 0; i < otherAreaBuildings.Count; ++i)
            {
                var otherAreaBuilding = otherAreaBuildings[i];

                if (def.group == otherAreaBuilding.groupId)
                {
                    groupNum = otherAreaBuilding.cost;
                    break;
                }
            }

            if (buildings != null && storageBuildings != null)
            {
                int usedCount = buildings.cost[user].GetCurrent(building) + storageBuildings.cost.GetCurrent(building) + groupNum;
                // Calls the other overload with the same building and level, which finds the same
                // record, so here it returns cost plus allowances and never int.MaxValue.
                int numLeft = GetBuyableNum(building, level) - usedCount;
                // Clamped so overuse reports zero: a limit of 6 with 2 placed, 1 stored and 4 in
                // other areas gives -1, returned as 0.
                if (numLeft < 0)
                    numLeft = 0;
                return numLeft;
            }

            // Without both building collections the count is treated as unlimited.
            return int.MaxValue;
        }

        /// <summary>
        /// 指定したレベルの次に購入可能数が設定されているレベルを返します。
        /// </summary>
        public static LevelDef GetNextBuyableLevel(BuildingDef building, UserModel user, ILevelable level)
        {
            var next = GetNext(level, building);
            if (next != null)
                return next.level;
            return null;
        }

        public static LevelBuildingGroupDef Get(LevelDef level, IHasBuildingDef building)
        {
            var group = BuildingGroupExtensions.GetGroup(building);
            if (group != null)
                return Indexer<LevelIndexer>().Get<LevelBuildingGroupDef>(level.value, group);
            return null;
        }

        public static LevelBuildingGroupDef Get(LevelDef level, int group)
        {
            return Indexer<LevelIndexer>().Get<LevelBuildingGroupDef>(level.value, group);
        }

        public static LevelBuildingGroupDef GetNext(ILevelable level, IHasBuildingDef building)
        {
            var group = BuildingGroupExtensions.GetGroup(building);
            if (group != null)
                return Indexer<LevelIndexer>().GetNext<LevelBuildingGroupDef>(level.GetValue(), group);
            return null;
        }
    }
}
