/*
 * Event triggers: NONE (0) and five capture kinds, from CAPTURE_FIRST (1) to CAPTURE_EVOLUTION
 * (5).
 */
namespace President.Models
{
    public enum EventTriggerType
    {
        NONE,
        CAPTURE_FIRST,
        CAPTURE_AMOUNT,
        CAPTURE_GENRE_COMPLETE,
        CAPTURE_ALL_COMPLETE,
        CAPTURE_EVOLUTION
    }
}
