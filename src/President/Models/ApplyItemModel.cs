/*
 * Serializable pair of an item definition reference and a count, stored under itemId and count.
 * The item is resolved from its reference each time the item property is read.
 */
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
    public class ApplyItemModel : ModelBase
    {
        [SerializableField("itemId")]
        Def<ItemDef>.Ref m_item;

        [SerializableField("count")]
        XorInt m_count;

        public ApplyItemModel() { }
        public ApplyItemModel(ItemDef item, int count)
        {
            m_item = item.Reference;
            m_count = count;
        }

        public ItemDef item
        {
            get { return m_item.Value; }
        }
        public int count {
            get { return m_count; }
            set { m_count = value; }
        }
    }
}
