namespace President.Models
{
    /// <summary>
    /// Names the "type" value that picks each NationTrigger subclass.
    /// </summary>
    public enum TriggerType
    {
        NONE,
        HAPPENING,
        PEOPLE,
        SHORTAGE_ELECTRICITY,
        SHORTAGE_WATER,
        SUPPORT,
    }
}
