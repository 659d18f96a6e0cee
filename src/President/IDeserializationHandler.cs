/*
 * Single hook for deserialization, taking no arguments and returning nothing.
 */
namespace President
{
    public interface IDeserializationHandler
    {
        void OnDeserialize();
    }
}
