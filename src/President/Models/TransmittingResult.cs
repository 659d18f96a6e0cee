/*
 * Transmission outcomes: NONE is zero and the default, followed by EXIST through UNUSED.
 */
namespace President.Models
{
    public enum TransmittingResult
    {
        NONE,
        EXIST,
        HAS_NO_LINE,
        SUCCEED,
        UNUSED,
    }
}
