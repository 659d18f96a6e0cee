/*
 * Tracks a cost value per building group and merges new area limits into that list.
 * SetNewAreaExtendLimit walks an area's buyable limits and, for each group, either adds to the
 * cost of the existing entry through ExtendCost or appends a new entry.
 */
namespace President.Models
{
    using System.Linq;
    using System.Collections.Generic;
    using President.Models.Defs;

    public class OtherAreaBuildingModel
    {
        [SerializableField("groupId")]
        protected XorInt m_groupId;
        [SerializableField("cost")]
        protected XorInt m_cost;

        public OtherAreaBuildingModel() { }
        public OtherAreaBuildingModel(int setGroupId, int setCost)
        {
            m_groupId = new XorInt(setGroupId);
            m_cost = new XorInt(setCost);
        }

        public int groupId
        {
            get { return m_groupId; }
        }

        public int cost
        {
            get { return m_cost; }
        }

        /// <summary>
        /// XorInt is rebuilt from the sum rather than modified in place; for example, cost 10 with
        /// addCost 5 becomes a new XorInt holding 15.
        /// </summary>
        public void ExtendCost(int addCost)
        {
            m_cost = new XorInt(this.cost + addCost);
        }
    }

    public static class OtherAreaBuildingModelExtentitons
    {
        /// <summary>
        /// Example: a list holding group 3 at cost 10, merged with limits (3, 5) and (4, 2), ends
        /// with group 3 at 15 and a new group 4 at 2; a group that repeats within one area is found
        /// after its first add and keeps accumulating.
        /// </summary>
        public static void SetNewAreaExtendLimit(this List<OtherAreaBuildingModel> list, AreaDef extendArea)
        {
            foreach (var limit in extendArea.areaBuyableLimit)
            {
                OtherAreaBuildingModel result = list.FirstOrDefault(x => x.groupId == limit.group);
                if (result != null)
                {
                    result.ExtendCost(limit.cost);
                }
                else
                {
                    list.Add(new OtherAreaBuildingModel(limit.group, limit.cost));
                }
            }
        }
    }
}
