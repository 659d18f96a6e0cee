/*
 * Only NONE is declared, and it equals default(StrategyType), which is zero.
 */
namespace President.Models.Npc
{
    public enum StrategyType
    {
        NONE,
    }
}
