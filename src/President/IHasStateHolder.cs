/*
 * Contract that returns an object's IStateHolder through a method rather than a property.
 */
namespace President
{
    public interface IHasStateHolder
    {
        IStateHolder GetStateHolder();
    }
}
