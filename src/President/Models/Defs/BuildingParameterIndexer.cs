/*
 * Groups items by the id of their building parameter, using id 0 for items without one, and
 * fetches them by parameter. A null parameter fetches the id 0 group.
 */
using President.Models.Defs;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class BuildingParameterIndexer : BuildingIndexerBase<IBelongsToBuildingParameter>
  {
    public BuildingParameterIndexer()
      : base()
    {
    }

    protected override int RetrieveId(IBelongsToBuildingParameter o)
    {
      int id = 0;
      BuildingParameterDef buildingParam = o.buildingParam;
      if (buildingParam != null)
        id = buildingParam.id;
      return id;
    }

    public IEnumerable<T> Get<T>(BuildingParameterDef building) where T : IBelongsToBuildingParameter => this.Get<T>(building != null ? building.id : 0);
  }
}
