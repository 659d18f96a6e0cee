/*
 * Seven grid layers, numbered implicitly from BUILDING_EFFECT as 0 to BG as 6.
 */
namespace President.Grid
{
    public enum GridLayer
    {
        BUILDING_EFFECT,
        BUILDING,
        GROUND_EFFECT_2,
        GROUND_EFFECT,
        GROUND,
        BG_EFFECT,
        BG
    }
}
