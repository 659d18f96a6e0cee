/*
 * Ground lookup contract that returns the GroundType at integer grid coordinates x and y.
 */
namespace President.Models
{
    using President.Models.Defs;

    public interface IGroundInformationProvider
    {
        GroundType GetAt(int x, int y);
    }
}
