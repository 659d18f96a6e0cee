/*
 * Uses the user's level, read as user.level.value on each call, as the current value and shows the
 * population icon. The shared id, value and incrementable fields are set only from keys present in
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.LEVEL)]
	public class LevelCondition : TargetUserCondtion, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			if (dict.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (dict.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}

		public override SpriteRepresentation GetIcon() { return SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001"); }

		public override int GetCurrentValue(UserModel user) {
			return user.level.value;
		}
	}
}
