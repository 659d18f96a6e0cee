/*
 * Applies a building's active skill that damages special events. The building constructor captures
 * the happening IDs of its rescue buildings and the skill value as an int. ExecuteImpl damages
 * each session happening whose ID is in that list, starts the building's active-skill cool time
 * and hides its skill balloon, then marks the session dirty.
 */
using President.Models.Defs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>特殊イベントHPを減らす</summary>
	[PresidentAction(ActionType.BuildingSkill_reduceHappeningHp), MultiPlayAction(false)]
	public class ReduceHappeningHPAction : SingleTargetAction<BuildingModel>
	{
		/// <summary>対象とするお助けイベントのユーザID</summary>
		[SerializableField("userHappeningIds")]
		protected List<int> m_userHappeningIds;

		/// <summary>軽減値</summary>
		[SerializableField("reduceValue")]
		protected int m_reduceValue;

		HappeningType happeningType;

		public ReduceHappeningHPAction() { }
		public ReduceHappeningHPAction(BuildingModel building)
			: base(building)
		{
			var activeSkill = building.def.activeSkill as Skills.ReduceHappeningHpSkill;
			m_userHappeningIds = building.GetRescueBuildings().Select(x => x.happening.userHappeningId).ToList();
			m_reduceValue = (int)activeSkill.skillParam.value;
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			// サーバ上の特殊イベントに対して効果適用
			var reduceTargetHappenings = currentSession.happenings.Where(x => m_userHappeningIds.Contains(x.userHappeningId)).ToArray();
			// IDs missing from the session are skipped. An empty list damages nothing but still
			// starts the cool time.
			foreach (var hap in reduceTargetHappenings)
			{
				hap.Damage(m_reduceValue);
			}
			GetValue(user.buildings).SetActiveSkillCoolTimeStart(time);
			GetValue(user.buildings).IsDisplayingActiveSkillBalloon = false;

			currentSession.SetDirty();

			return true;
		}
	}
}
