/*
 * A reference to another record by integer id, held as an XorInt. It serializes to a plain int,
 * reads back from any value convertible to int, and reports int as its schema. IsEmpty treats a
 * missing reference and id 0 the same way.
 */
using System;

namespace President
{
    public class Ref : IValidatable, IObjSerializable, IObjDeserializable
    {
        protected XorInt m_id;

        public Ref()
        {
        }

        public Ref(int id)
        {
            m_id = (XorInt)id;
        }

        public Ref(XorInt id)
        {
            m_id = id;
        }

        object IObjSerializable.Serialize(SerializationContext ctx)
        {
            return (int)m_id;
        }

        void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
        {
            // Null input leaves the current id unchanged.
            if (o == null) return;
            // Convert.ChangeType accepts values such as a long or a numeric string, and throws
            // when the value cannot become an int.
            m_id = new XorInt((int)Convert.ChangeType(o, typeof(int)), ctx);
        }

        public int id
        {
            get
            {
                return (int)m_id;
            }
        }

        public XorInt rawId
        {
            get
            {
                return m_id;
            }
        }

        public static object GetSchema()
        {
            return typeof(int);
        }

        public virtual void Validate()
        {
        }
    }

    public static class RefExtensions
    {
        public static bool IsEmpty(this Ref reference)
        {
            return reference == null || reference.id == 0;
        }
    }
}
