/*
 * Contract for supplying a dummy response, untyped and returned as object.
 */
namespace President
{
    public interface IHasDummyResponse
    {
        object GetDummyResponse();
    }
}
