/*
 * Groups items by the id of the building they belong to, using id 0 for items with no building,
 * and fetches them by building.
 */
using President.Models.Defs;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class BuildingIndexer : BuildingIndexerBase<IBelongsToBuilding>
  {
    public BuildingIndexer()
      : base()
    {
    }

    protected override int RetrieveId(IBelongsToBuilding o)
    {
      int id = 0;
      BuildingDef building = o.building;
      if (building != null)
        id = building.id;
      return id;
    }

    /// <summary>
    /// A null building fetches id 0, which holds the items with no building.
    /// </summary>
    public IEnumerable<T> Get<T>(BuildingDef building) where T : IBelongsToBuilding => this.Get<T>(building != null ? building.id : 0);
  }
}
