/*
 * Holds one received present: its id, description, creation time and the Present payload, whose
 * concrete subclass is chosen when it is deserialized. All four members are getters with no
 * setters.
 */
using System;

namespace President.Models
{
    public class PresentModel : ModelBase, IHasHash
    {
        [SerializableField("id")]
        private XorInt m_id;

        [SerializableField("description")]
        private string m_description;

        [SerializableField("item")]
        protected Present m_item;

        [SerializableField("createdAt")]
        private DateTime m_createdAt;

        public int id { get { return m_id; } }
        public string description { get { return m_description; } }
        public Present item { get { return m_item; } }
        public DateTime createdAt { get { return m_createdAt; } }
    }
}
