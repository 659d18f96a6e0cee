/*
 * Holds one integer id, read from the serialized field "id" and kept in an XorInt. The id property
 * converts it back to int; the parameterless constructor leaves it at the default.
 */
using President.Models.Defs;
using Core;

namespace President.Models
{
    public class IdModel : ModelBase
    {
        [SerializableField("id")]
        private XorInt m_Id;

        public IdModel()
        {}

        public IdModel(int setId)
        {
            m_Id = setId;
        }

        public int id {get {return m_Id;}}
    }
}
