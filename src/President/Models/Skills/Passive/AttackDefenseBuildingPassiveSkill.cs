/*
 * Defines a defense-building skill whose parameter block names an attacker definition, the
 * attacker's level, a count, an interval, an effect time and a staff definition, all read from a
 * string-keyed dictionary. Deserialize fills the typed parameter field first, and skillParam hands
 * it out as the base SkillParam type.
 */
namespace President.Models.Skills.Passive
{
	/// <summary>
	/// 攻撃型防衛施設
	/// Atkを設定回数分、設定のインターバルで繰り返し召喚する。
	/// </summary>
	[SubClass(PassiveSkillType.ATTACK_DEFENSE_BUILDING)]
	[StaticSerializable]
	public class AttackDefenseBuildingPassiveSkill : AttackDefensePassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Typed as the nested parameter class so its getters are reachable without a cast;
		/// skillParam returns this same instance.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AttackDefenseBuildingSkillParam m_skillParam;
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			// skillParam is required, and the cast throws if the serializer returns anything other
			// than AttackDefenseBuildingSkillParam.
			m_skillParam = (AttackDefenseBuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AttackDefenseBuildingSkillParam), obj);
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

		public class AttackDefenseBuildingSkillParam : global::President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			[SerializableField("attacker", "出現するアタッカー")]
			protected global::President.Def<global::President.Models.Defs.AttackerDef>.Ref m_attacker;
			/// <summary>
			/// Separate from the skill's own m_level read in Deserialize; it is 1 when the key is
			/// absent.
			/// </summary>
			[SerializableField("level", "出現するアタッカーのレベル")]
			[TemporaryOptional]
			protected XorInt m_level = 1;
			[SerializableField("count", "出現するアタッカー数")]
			protected XorInt m_count;
			/// <summary>
			/// The defaults of 5 seconds between spawns and 30 seconds of effect apply only when
			/// those keys are missing.
			/// </summary>
			[SerializableField("interval", "出現するアタッカーのインターバル")]
			[TemporaryOptional]
			protected global::System.TimeSpan m_interval = global::System.TimeSpan.FromSeconds(5);
			[SerializableField("effectTime", "効果時間")]
			[TemporaryOptional]
			protected global::System.TimeSpan m_effectTime = global::System.TimeSpan.FromSeconds(30);
			[SerializableField("staff", "スペシャリスト演出")]
			protected global::President.Def<global::President.Models.Defs.StaffDef>.Ref m_staff;
			/// <summary>
			/// attacker and staff go through Ref.Value on each read instead of storing a definition
			/// in the parameter object.
			/// </summary>
			public global::President.Models.Defs.AttackerDef attacker { get { return m_attacker.Value; } }
			public int level { get { return m_level; } }
			public int count { get { return m_count; } }
			public global::System.TimeSpan interval { get { return m_interval; } }
			public global::System.TimeSpan effectTime { get { return m_effectTime; } }
			public global::President.Models.Defs.StaffDef staff { get { return m_staff.Value; } }
		}
	}
}
