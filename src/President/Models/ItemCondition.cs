/*
 * Counts how many of one item the user holds, looking the item up through the def reference that
 * Deserialize builds from itemId.
 */
using System;
using System.Collections.Generic;
using Message;
using President.Models.Defs;

namespace President.Models {
	[SubClass(ConditionType.ITEM)]
	[StaticSerializable]
	public class ItemCondition : TargetUserCondtion, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			// itemId is read by indexer, so a dictionary without it throws KeyNotFoundException,
			// unlike the optional keys that follow.
			obj = dict["itemId"];
			m_item = new Def<ItemDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (dict.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (dict.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}

		[SerializableField("itemId")]
		protected Def<ItemDef>.Ref m_item;

		public override int GetCurrentValue(UserModel user) {
			var item = user.items.Get(m_item.Value);
			// A null from Get is counted as 0 held.
			return (item != null) ? item.Count : 0;
		}
	}
}
