/*
 * Contract exposing a get-only Filter that callers cannot replace through it.
 */
namespace President
{
    public interface IFilterable
    {
        Filter filter { get; }
    }
}
