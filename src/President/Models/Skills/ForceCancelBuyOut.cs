/*
 * Multiplayer-only active skill that cancels buyouts aimed at the user's buildings. Invoke gathers
 * the hash and version of each building that Session.current.buyouts reports as targeted. With
 * none found, it shows the first not-invokable message and calls PrepareActiveSkill. Otherwise it
 * sends both lists to forceCancelBuyoutBySkill.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using System;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(SkillType.FORCE_CANCEL_BUY_OUT)]
	public class ForceCancelBuyOut : DefalutBuildingActiveSkill, IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;
			obj = dict["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);
			obj = dict["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override string GetDescription()
		{
			return string.Format(descDef.description, skillParam.value);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building)
		{
			var hashs = new List<string>();
			var versions = new List<int>();

			// Team play checks the team's buildings; otherwise only the user's own buildings by id
			// are checked.
			var userBuildings = Session.current.isTeamMulti ? Session.current.user.buildings.teamBuildings[Session.current.user] : Session.current.user.buildings.userBuildings[Session.current.user.id];
			foreach (var item in userBuildings)
			{
				if (Session.current.buyouts.IsTargeting(item))
				{
					// Hash and version are appended together, so index i of both lists describes
					// the same building.
					hashs.Add(item.hash);
					versions.Add(item.version);
				}
			}

			// An empty list means nothing is targeted, so the skill ends after the alert without
			// calling the extension.
			if (hashs.Count == 0)
			{
				string message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => { });
				building.PrepareActiveSkill();
				return;
			}
			President.Models.BuildingActionExtention.forceCancelBuyoutBySkill(Session.current.user, building, hashs, versions);
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Usable only in multiplayer sessions; IsActive uses the same test.
			return Session.current.isMulti;
		}

		public override bool IsActive()
		{
			return Session.current.isMulti;
		}
	}
}
