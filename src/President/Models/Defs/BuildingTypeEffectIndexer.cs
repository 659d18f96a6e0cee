/*
 * Indexes BuildingTypeEffectDef entries by the pair of building type and target type, so Get finds
 * the effect between two types in one dictionary lookup.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
    // data only dependent
    internal class BuildingTypeEffectIndexer : Indexer<BuildingTypeEffectDef> {
        private Dictionary<int, BuildingTypeEffectDef> m_dic = new Dictionary<int, BuildingTypeEffectDef>();

        public BuildingTypeEffectIndexer() {

        }

        public override void OnAddElement (BuildingTypeEffectDef o) {
            // The pair is packed as (buildingType.id << 8) | targetType.id, so ids 3 and 5 give
            // 773; a later def with the same pair replaces the earlier one.
            m_dic[(o.buildingType.id << 8) | o.targetType.id] = o;
        }

        public override void OnRemoveElement (BuildingTypeEffectDef o) {
            m_dic.Remove((o.buildingType.id << 8) | o.targetType.id);
        }

        public BuildingTypeEffectDef Get (BuildingTypeDef type1, BuildingTypeDef type2) {
            BuildingTypeEffectDef target;
            if (m_dic.TryGetValue(type1.id << 8 | type2.id, out target)) {
                return target;
            }
            // A missing pair yields the Null def, not null.
            return BuildingTypeEffectDef.Null;
        }
    }
}
