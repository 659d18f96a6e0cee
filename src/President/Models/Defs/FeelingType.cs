/*
 * Eight feeling kinds, numbered 0 to 7 in alphabetical order.
 */
namespace President.Models.Defs
{
    public enum FeelingType
    {
        GARBAGE,
        HUNT,
        HUNT_HELP,
        MISSION,
        NEGATIVE,
        POSITIVE,
        STALL,
        TRAVEL,
    }
}
