/*
 * Purchase-limit entries, each holding a group id and a cost, plus a lookup that finds the cost
 * for a building group.
 */
using System.Linq;
using System.Collections.Generic;
using President.Networking;
using President.Models.Defs;

namespace President.Models
{
	[Describe("エリア解放毎に追加される購入制限数")]
	public class AreaBuyableLimitModel
	{
		[SerializableField("groupId")]
		protected XorInt m_store;

		[SerializableField("cost")]
		protected XorInt m_cost;

		// ===========================================================

		public AreaBuyableLimitModel(){}

		public int group {
			get { return m_store.value; }
		}

		public int cost {
			get { return m_cost; }
		}
	}

	public static class AreaBuyableLimitModelExtentions
	{
		public static int GetGroupCostCount(this List<AreaBuyableLimitModel> buyableLimitGroups, LevelBuildingGroupDef group)
		{
			// Takes the first entry whose group equals the def's group, so any later duplicates
			// are ignored. No match gives 0; for example, entries for groups 1 and 2 queried with
			// group 3 return 0.
			var limit = buyableLimitGroups.Where(x => x.group == group.group).FirstOrDefault();
			return limit == null ? 0 : limit.cost;
		}
	}
}
