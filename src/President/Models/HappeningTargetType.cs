/*
 * Happening target kinds: NONE (0), BUILDING (1) and MOVABLE (2).
 */
namespace President.Models
{
    public enum HappeningTargetType
    {
        NONE,
        BUILDING,
        MOVABLE
    }
}
