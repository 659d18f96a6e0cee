namespace President.Models.Defs
{
    /// <summary>
    /// Names the "type" value that picks each AttackerAbility subclass.
    /// </summary>
    public enum AbilityType
    {
        ATTACK_AROUND_DEFENSE_BUILDING,
        ATTACK_HEAD_OFFICE,
        COLLECT_COIN,
        COLLECT_ITEM,
        DEFENCE,
        TAKE_HAPPENING,
    }
}
