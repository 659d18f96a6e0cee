/*
 * Serialization contract: given a SerializationContext, it returns the result as a plain object.
 */
namespace President
{
    public interface IObjSerializable
    {
        object Serialize(SerializationContext ctx);
    }
}
