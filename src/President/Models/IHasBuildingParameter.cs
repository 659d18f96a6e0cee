/*
 * Contract that exposes a read-only BuildingParameterDef; IBuildingModel inherits it.
 */
namespace President.Models
{
    using President.Models.Defs;

    public interface IHasBuildingParameter
    {
        BuildingParameterDef buildingParam { get; }
    }
}
