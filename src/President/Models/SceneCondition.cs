/*
 * Counts as met only after the scene whose def id is the value has finished for the user and no
 * tutorial is in progress. The target is fixed at 1.
 */
using System;
using System.Collections.Generic;
using Message;
using President.Models.Defs;
using President.Tutorial;

namespace President.Models {
	[SubClass(ConditionType.SCENE)]
	[StaticSerializable]
	public class SceneCondition : TargetUserCondtion, IStaticSerializable {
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


		/// <summary>
		/// The def is looked up again on every access rather than cached.
		/// </summary>
		public SceneDef scene { get { return Def<SceneDef>.Get(value); } }

		public override int GetCurrentValue(UserModel user) {
			// The scene check runs before the tutorial check, so a finished scene still reports 0
			// while the tutorial controller is processing.
			if (!scene.IsFinish(user)) return 0;
			if (SingletonBehaviour<TutorialController>.Instance.processing) return 0;
			return 1;
		}

		public override int GetTargetValue() { return 1; }
	}
}
