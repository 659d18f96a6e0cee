/*
 * Defines a trap-style defense skill whose parameter block carries a damage amount, a range and an
 * effect file name. It is restored from a string-keyed dictionary in which skillParam, skillId and
 * condition are required.
 */
namespace President.Models.Skills.Passive
{
	/// <summary>
	/// 目潰し罠
	/// </summary>
	[SubClass(PassiveSkillType.ATTACK_MINE_DEFENSE_BUILDING)]
	[StaticSerializable]
	public class AttackMineDefenseBuildingPassiveSkill : AttackDefensePassiveSkill , IStaticSerializable
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AttackMineDefenseBuildingPassiveSkillParam m_skillParam;

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			// The cast throws if the serializer returns a type other than
			// AttackMineDefenseBuildingPassiveSkillParam; level and the optional keys then follow
			// as in the other skills.
			m_skillParam = (AttackMineDefenseBuildingPassiveSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AttackMineDefenseBuildingPassiveSkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}

		/// <summary>
		/// Returns the typed parameter block upcast to SkillParam, so callers must cast it back to
		/// read damage, range or the effect name.
		/// </summary>
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam; }}

		public class AttackMineDefenseBuildingPassiveSkillParam : global::President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			[SerializableField("damage", "ダメージ")]
			private int m_damage;
			[SerializableField("range", "範囲")]
			[Optional]
			private int m_range = 1;
			[SerializableField("effectFileName", "発動時のエフェクト")]
			[TemporaryOptional]
			private string m_effectFileName = "CB_UI_FX_warning_A_001";
			public int damage { get { return m_damage; } }
			public int range { get { return m_range; } }
			public string effectFileName { get { return m_effectFileName; } }
		}
	}
}
