/*
 * Loading priorities, numbered by member order: IMMEDIATE is 0, LOW is 4 and END is 5.
 */
namespace President
{
    public enum LoadingPriority
    {
        IMMEDIATE,
        VERY_HIGH,
        HIGH,
        MIDDLE,
        LOW,
        END
    }
}
