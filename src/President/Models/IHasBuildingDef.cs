/*
 * Contract that exposes a read-only BuildingDef through a def property.
 */
namespace President.Models
{
    using President.Models.Defs;

    public interface IHasBuildingDef
    {
        BuildingDef def { get; }
    }
}
