/*
 * Happening mob kinds: NOT_TRIGGER (0), DURING (1) and COMPLETE (2).
 */
namespace President.Models
{
    public enum HappeningMobType
    {
        NOT_TRIGGER,
        DURING,
        COMPLETE
    }
}
