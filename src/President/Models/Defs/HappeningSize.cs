/*
 * An enum with the single member NONE, which equals the default zero.
 */
namespace President.Models.Defs
{
    public enum HappeningSize
    {
        NONE,
    }
}
