namespace President.Models.Defs
{
    /// <summary>
    /// Where a mob may appear (MobDef.zone holds the value): anywhere, in the player's own city, in
    /// a city being visited, or in the extra area.
    /// </summary>
    public enum MobZoneEffect
    {
        ANYWHERE,
        SELF,
        OTHER,
        ANOTHER_AREA,
    }

    /// <summary>
    /// Areas the code tells apart by their AreaDef id.
    /// </summary>
    public enum AreaType
    {
        NONE,
        SENTOU1,
        SENTOU2,
    }
}
