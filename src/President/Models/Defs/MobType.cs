/*
 * Seven mob kinds, numbered 0 to 6 in declared order.
 */
namespace President.Models.Defs
{
    public enum MobType
    {
        ANIMAL,
        CAR,
        CIRCLE,
        FISH,
        GARBAGE,
        HUMAN,
        SHIP,
    }
}
