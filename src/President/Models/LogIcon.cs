/*
 * Log icon kinds from NONE (0) to PLAGUE (5), numbered by member order.
 */
namespace President.Models
{
    public enum LogIcon
    {
        NONE,
        CAT,
        GOLDMINE,
        CRIME,
        FIRE,
        PLAGUE
    }
}
