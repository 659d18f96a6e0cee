/*
 * Store item that also exposes a BuildingDef through its building property.
 */
namespace President.Models
{
    using President.Models.Defs;

    public interface IBuildingStoreItem : IStoreItem
    {
        BuildingDef building { get; }
    }
}
