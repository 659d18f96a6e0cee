/*
 * Fills the attribute's id from the required "id" key and its compatible version from the optional
 * "v" key, each wrapped as an XorInt with the context.
 */
using System;
using System.Collections.Generic;

namespace President.Models.Defs {
	/// <summary>
	/// 属性
	/// </summary>
	[StaticSerializable]
	public class AttributeDef : Def<AttributeDef>, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var m = o as Dictionary<string, object>;
			object tmp = null;
			tmp = m["id"];
			m_id = new XorInt (Convert.ToInt32 (tmp), ctx);
			if (m.TryGetValue ("v", out tmp)) {
				m_compatibleVersion = new XorInt (Convert.ToInt32 (tmp), ctx);
			}
		}
	}
}
