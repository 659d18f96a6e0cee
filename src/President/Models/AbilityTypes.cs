namespace President.Models
{
    /// <summary>
    /// Names the "type" value that picks each AbilityModel subclass.
    /// </summary>
    public enum AbilityTypes
    {
        NONE,
        AUTO_COLLECT_OTHER,
        BROKEN,
        DEFENSE_BUILDING,
        FIRE,
        GENERATE_ATTACKER,
        HIGH_SPEED_COLLECT_COIN,
        MONSTER_BROKEN,
        MONSTER_HALF_BROKEN,
    }
}
