/*
 * Log categories from NONE (0) to MATCHING (5), numbered by member order.
 */
namespace President.Models
{
    public enum LogCategory
    {
        NONE,
        FRIEND,
        PANIC,
        NEWS,
        EVENT,
        MATCHING
    }
}
