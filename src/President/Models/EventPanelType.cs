/*
 * Event panel kinds from NONE (0) to BUILDING_BOMB_SINGLE (9). The coin kinds take values 1 to 4
 * and the building kinds take 5 to 9.
 */
namespace President.Models
{
    public enum EventPanelType
    {
        NONE,
        COIN_HALF,
        COIN_ZERO,
        COIN_INCREASE,
        COIN_DECREASE,
        BUILDING_LEVEL_MAX,
        BUILDING_LEVEL_ONE,
        BUILDING_CHANGE_OWNER,
        BUILDING_BOMB,
        BUILDING_BOMB_SINGLE
    }
}
