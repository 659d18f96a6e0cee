/*
 * Contract exposing a read-only description string, with no argument needed.
 */
namespace President
{
    public interface IHasDescriptionAttribute
    {
        string description { get; }
    }
}
