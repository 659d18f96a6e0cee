/*
 * An enum with DUMMY at 0, then five building categories in declared order.
 */
namespace President.Models.Defs
{
    public enum AttackerAttackableTypes
    {
        DUMMY,
        COMMERCIAL,
        HEAD_OFFICE,
        INDUSTRIAL,
        INFRASTRUCTURE,
        RESIDENTIAL,
    }
}
