/*
 * An enum whose only member, NONE, holds the default value zero.
 */
namespace President.Models.Defs
{
    public enum BuildingTypeMobType
    {
        NONE,
    }
}
