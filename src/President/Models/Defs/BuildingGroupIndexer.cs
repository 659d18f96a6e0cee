/*
 * Keeps one building group per building id, filled through the indexer add and remove hooks, and
 * finds the group for a building. Adds store each group under its own building id, while lookups
 * use the def id of the building passed in.
 */
using President.Models.Defs;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class BuildingGroupIndexer : Indexer<BuildingGroupDef>
  {
    /// <summary>
    /// A second group with the same building id overwrites the first.
    /// </summary>
    private Dictionary<int, BuildingGroupDef> m_dictionary = new Dictionary<int, BuildingGroupDef>();

    public BuildingGroupIndexer()
      : base()
    {
    }

    public override void OnAddElement(BuildingGroupDef o) => this.m_dictionary[o.building.id] = o;

    public override void OnRemoveElement(BuildingGroupDef o) => this.m_dictionary.Remove(o.building.id);

    public BuildingGroupDef GetGroup(IHasBuildingDef building)
    {
      BuildingGroupDef buildingGroupDef = (BuildingGroupDef) null;
      // buildingGroupDef stays null when no group is stored for that id.
      this.m_dictionary.TryGetValue(building.def.id, out buildingGroupDef);
      return buildingGroupDef;
    }
  }
}
