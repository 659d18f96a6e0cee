/*
 * Three promotion kinds, numbered 0 to 2 in declared order.
 */
namespace President.Models.Defs
{
    public enum BuildingPromotionType
    {
        DEVELOPMENT,
        PROMOTION,
        RANKUP,
    }
}
