/*
 * Factory contract whose Generate method produces an IRequester.
 */
namespace President
{
    public interface IRequesterGenerator
    {
        IRequester Generate();
    }
}
