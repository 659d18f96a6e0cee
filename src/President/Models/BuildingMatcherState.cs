/*
 * Building matcher states ANY, COMPLETED and INCOMPLETED, numbered 0 to 2.
 */
namespace President.Models
{
    using President.App;

    public enum BuildingMatcherState
    {
        ANY,
        COMPLETED,
        INCOMPLETED
    }
}
