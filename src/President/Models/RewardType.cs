/*
 * Reward kinds from NONE (0) to PICTURE (8); DEVELOPMENT_POINT is 7.
 */
namespace President.Models
{
    public enum RewardType
    {
        NONE,
        BUILDING,
        ITEM,
        COIN,
        GOLD,
        POINT,
        STAFF,
        DEVELOPMENT_POINT,
        PICTURE
    }
}
