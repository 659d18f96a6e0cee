/*
 * Reservation kinds: NONE is 0 and COIN is 1.
 */
namespace President.Models
{
    public enum ReservationType
    {
        NONE,
        COIN
    }
}
