namespace President.Models.Defs
{
    /// <summary>
    /// Names the "type" value that picks each HappeningDef subclass.
    /// </summary>
    public enum HappeningType
    {
        NONE,
        CRIME,
        DISEASE,
        DISRUPTION,
        FIRE,
        GRAFFITI,
        MONSTER,
    }
}
