/*
 * Defines a reporting defense skill whose parameter block lists defense type strings and an effect
 * file name. It is restored from a string-keyed dictionary in which skillParam, skillId and
 * condition are required.
 */
namespace President.Models.Skills.Passive
{
	/// <summary>
	/// 通報型防衛施設
	/// </summary>
	[SubClass(PassiveSkillType.ATTACK_REPORT_DEFENSE_BUILDING)]
	[StaticSerializable]
	public class AttackReportDefenseBuildingPassiveSkill : AttackDefensePassiveSkill , IStaticSerializable
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AttackReportDefenseBuildingSkillParam m_skillParam;
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			// Read as the typed parameter class; the remaining keys are then handled as in the
			// other passive skills.
			m_skillParam = (AttackReportDefenseBuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AttackReportDefenseBuildingSkillParam), obj);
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

		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam; }}

		public class AttackReportDefenseBuildingSkillParam : global::President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			/// <summary>
			/// By its field description, the types matching an entry are the ones defended; the
			/// matching itself is not done in this class.
			/// </summary>
			[SerializableField("defenseTypes", "防衛タイプ(一致するものが防衛対象)")]
			private System.Collections.Generic.List<string> m_defenseTypes;
			[SerializableField("effectFileName", "発動時のエフェクト")]
			[TemporaryOptional]
			private string m_effectFileName = "CB_UI_FX_warning_A_001";
			
			/// <summary>
			/// Hands out the stored list itself, so adding or removing entries through it changes
			/// this skill's parameters.
			/// </summary>
			public System.Collections.Generic.List<string> defenseTypes { get { return m_defenseTypes; } }
			public string effectFileName { get { return m_effectFileName; } }
		}
	}
}
