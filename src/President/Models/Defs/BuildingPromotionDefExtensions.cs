/*
 * Extension checks on building promotion data, each answered through a BuildingPromotionDef
 * lookup. IsPromotable and IsUpgradeable return false for a null building. IsStarter needs a
 * non-null BuildingDef, because it reads lastParam directly.
 */
using System;
using System.Linq;

namespace President.Models.Defs
{
    public static class BuildingPromotionDefExtensions
    {
        public static bool IsPromotable(this IHasBuildingParameter building) {
            if(building == null) {
                return false;
            }

            return BuildingPromotionDef.GetPromotions(building).Count() > 0;
        }
        public static bool IsUpgradeable(this IHasBuildingParameter building) {
            if(building == null) {
                return false;
            }

            return BuildingPromotionDef.GetRankUp(building) != null;
        }
        
        public static bool IsStarter(this BuildingDef building) {
            // 段階建物であり、最初の建物であるか（段階であるが、元になる建物がない状態)
            return building.lastParam.IsUpgradeable() && BuildingPromotionDef.GetTarget(building).Count() <= 0;
        }
    }
}
