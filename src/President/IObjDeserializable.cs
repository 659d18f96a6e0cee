/*
 * Deserialization contract: it receives a SerializationContext and an object, and returns nothing.
 */
namespace President
{
    public interface IObjDeserializable
    {
        void Deserialize(SerializationContext ctx, object o);
    }
}
