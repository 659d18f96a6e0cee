/*
 * Contract that exposes buildings as a read-only IEnumerable of Building.
 */
namespace President.Grid
{
    using System.Collections.Generic;

    public interface IHasBuildings
    {
        IEnumerable<Building> buildings { get; }
    }
}
