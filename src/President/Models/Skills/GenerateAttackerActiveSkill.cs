/*
 * Multiplayer-only active skill that starts generating attackers from the invoking building.
 * Invoke takes the first opposing team and the building's product attacker, and asks whether that
 * team has attackable buildings for attacker.first. If it does, StartGenerateAttacker runs;
 * otherwise the first not-invokable message is shown and PrepareActiveSkill is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using System;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(SkillType.GENERATE_ATTACKER)]
	public class GenerateAttackerActiveSkill : President.Models.Defs.BuildingActiveSkill, IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;
			obj = dict["skillParam"];
			m_skillParam = (BuildingsSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingsSkillParam), obj);
			obj = dict["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public class BuildingsSkillParam
		{
			[SerializableField("time", "生成間隔")]
			[Optional]
			protected TimeSpan m_time = System.TimeSpan.FromSeconds(5);
			public TimeSpan time { get { return m_time; } }

			[SerializableField("count", "生成するアタッカー数")]
			[Optional]
			protected int m_count = 5;
			public int count { get { return m_count; } }
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam = null;
		public BuildingsSkillParam skillParam { get { return m_skillParam; } }

		public override string GetDescription()
		{
			return string.Format(descDef.description);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building)
		{
			var user = Session.current.user;
			var buildings = Session.current.buildings;
			// Only the first team returned by GetOppositeTeams is checked.
			var opponentTeam = Session.current.GetOppositeTeams(user).FirstOrDefault();

			var attacker = building.GetProductAttacker();
			// Only attacker.first is checked, wrapped in a one-element array.
			var canGenerateAttack = buildings.attackables[opponentTeam].HasAttackableBuildings(new[] { attacker.first });

			if (canGenerateAttack)
			{
				President.Models.StartGenerateAttackerActiveSkillActionExtensions.StartGenerateAttacker(user, building);
			}
			else
			{
				string message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => { });
				building.PrepareActiveSkill();
			}
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Requires a multiplayer session, and IsActive matches this test.
			return Session.current.isMulti;
		}

		public override bool IsActive()
		{
			return Session.current.isMulti;
		}
	}
}
