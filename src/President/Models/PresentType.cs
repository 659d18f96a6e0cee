/*
 * Present kinds from NONE (0) to STAFF (6), numbered by member order.
 */
namespace President.Models
{
    public enum PresentType
    {
        NONE,
        BUILDING,
        ITEM,
        COIN,
        GOLD,
        POINT,
        STAFF
    }
}
