/*
 * Holds only NONE, which is also default(MobActionType).
 */
namespace President.Models.Defs
{
    public enum MobActionType
    {
        NONE,
    }
}
