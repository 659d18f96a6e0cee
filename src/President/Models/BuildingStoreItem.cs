/*
 * Store entry for a building: the name and icon come from the building definition, which is kept
 * as a reference and resolved on each read.
 */
using President.Models.Defs;

namespace President.Models
{
	public class BuildingStoreItem : StoreItem, IBuildingStoreItem
	{
		private Def<BuildingDef>.Ref m_building;
		
		public BuildingStoreItem(BuildingDef building, PriceModel price) : base(building.name, price, building.icon)
		{
			m_building = building.Reference;
		}
		
		public BuildingDef building { get { return m_building.Value; } }
	}
}
