/*
 * Error categories, numbered explicitly from NONE at 0 to ConnectionTimeout at 7.
 */
namespace President
{
    public enum ErrorType
    {
        NONE = 0,
        NON_CRITICAL = 1,
        WARNING = 2,
        CRITICAL = 3,
        FORCE_UPDATE = 4,
        UNKNOWN = 5,
        BANNED = 6,
        ConnectionTimeout = 7,
    }
}
