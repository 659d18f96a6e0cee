namespace President.Models.Defs
{
    /// <summary>
    /// A def that BuildingIndexer files under the id of the building it belongs to.
    /// </summary>
    public interface IBelongsToBuilding
    {
        BuildingDef building { get; }
    }

    /// <summary>
    /// A def that TargetBuildingIndexer files under both its own building and the building it targets.
    /// </summary>
    public interface IHaveTargetBuilding : IBelongsToBuilding
    {
        BuildingDef target { get; }
    }

    /// <summary>
    /// A def that BuildingParameterIndexer files under the id of its building parameter.
    /// </summary>
    public interface IBelongsToBuildingParameter
    {
        BuildingParameterDef buildingParam { get; }
    }

    /// <summary>
    /// A def that HappeningIndexer files under the id of its happening.
    /// </summary>
    public interface IBelongsToHappening
    {
        HappeningDef happeningDef { get; }
    }
}
