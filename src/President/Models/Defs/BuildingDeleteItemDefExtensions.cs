/*
 * True only when the building def is non-null and BuildingDeleteItemDef.GetBuilding yields at
 * least one entry for it.
 */
using System.Linq;

namespace President.Models.Defs
{
    // between data and battle logic
    internal static class BuildingDeleteItemDefExtensions {
        public static bool NeedItem (this BuildingDef building) {

            return building != null && BuildingDeleteItemDef.GetBuilding (building)
                .Any ();

        }
    }
}
