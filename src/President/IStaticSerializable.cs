/*
 * Contract with the same Deserialize signature as IObjDeserializable, declared under a separate
 * interface name.
 */
namespace President
{
    public interface IStaticSerializable
    {
        void Deserialize(SerializationContext ctx, object o);
    }
}
