/*
 * Fever mining active skill for single-player sessions. Invoke looks up the current user's first
 * building of the configured def. If that building exists and is available, Invoke hands both it
 * and the invoking building to FeverMining. Otherwise it shows the first not-invokable message and
 * calls PrepareActiveSkill on the invoking building.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using System;

namespace President.Models.Skills
{

	/// <summary>
	/// Fever採掘スキル
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.FEVER_MINING)]
	public class FeverMiningActiveSkill : President.Models.Defs.BuildingActiveSkill, IStaticSerializable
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
			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;
			public TimeSpan time { get { return m_time; } }

			[SerializableField("buildingId")]
			protected Def<BuildingDef>.Ref m_buildingId;
			/// <summary>
			/// Resolves the reference on each read; Invoke uses it to find the target building.
			/// </summary>
			public BuildingDef buildingDef { get { return m_buildingId.Value; } }
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam = null;
		public BuildingsSkillParam skillParam { get { return m_skillParam; } }

		public override string GetDescription()
		{
			// Format is given no arguments, so the template must contain no placeholders.
			return String.Format(descDef.description);
		}

		public override void Invoke(BuildingModel building)
		{
			var user = Session.current.user;

			// 効果対象の施設を取得する
			BuildingModel target = null;
			// FirstOrDefault gives null when the user owns no building of this def, and only the
			// first match is considered even if there are several.
			target = user.buildings.Gets(skillParam.buildingDef).FirstOrDefault();

			if (target != null && target.available)
			{
				President.Models.FeverMiningActiveSkillActionExtensions.FeverMining(user, building, target);
			}
			else
			{
				// Requires at least one entry in notInvokableMessages, or the index throws.
				string message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => { });
				building.PrepareActiveSkill();
			}
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Blocks invocation in any multiplayer session; IsActive uses the same test.
			return !Session.current.isMulti;
		}

		public override bool IsActive()
		{
			return !Session.current.isMulti;
		}
	}
}
