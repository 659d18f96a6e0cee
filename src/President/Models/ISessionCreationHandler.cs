/*
 * Contract with a parameterless OnSessionCreate callback that returns nothing.
 */
namespace President.Models
{
    public interface ISessionCreationHandler
    {
        void OnSessionCreate();
    }
}
