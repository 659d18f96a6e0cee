/*
 * Two-value building kind: SELF is 0 and OTHER is 1.
 */
namespace President.Models
{
    public enum EffectedBuildingType
    {
        SELF,
        OTHER
    }
}
