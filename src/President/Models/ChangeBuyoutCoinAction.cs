/*
 * Runs a building's active skill that places a timed, area-bound buyout-rate ability in the
 * session. The constructor stores the area and generates the ability hash once, and both values
 * are serialized. ExecuteImpl starts the caster's cool time and adds a
 * ChangeBuyoutRateAbilityModel covering that area to the session's abilities.
 */
using System;
using UnityEngine;
using President.Models.Skills;
using President.Grid;

namespace President.Models {
	/// <summary>
	/// 買収金額を2倍に変更する.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_increaseBuyoutCoin, "範囲内の買収金額を２倍にする") ]
	[MultiPlayAction(isRequiredManage:true)]
	public class ChangeBuyoutCoinAction : SingleTargetAction<BuildingModel> {
		// AreaBuildingの能力効果エリア
		[SerializableField("area")]
		protected RectArea m_area;

		/// <summary>
		/// Because the hash is generated in the constructor and serialized, executing the action
		/// uses the stored value.
		/// </summary>
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public ChangeBuyoutCoinAction() {
		}

		public ChangeBuyoutCoinAction(BuildingModel building, RectArea area) : base(building) {
			m_area = area;

			// ハッシュの作成
			m_abilityHash = HashGenerator.defaultGenerator.Generate();
		}

		public override bool ExecuteImpl(UserModel user) {
			BuildingModel model = GetValue(user.buildings);
			ChangeBuyoutcoinRangeSkill spec = model.def.activeSkill as ChangeBuyoutcoinRangeSkill;
			// The skill definition gives the ability's duration through skillParam.time.
			model.SetActiveSkillCoolTimeStart(TimeProvider.time);

			// Ability付与
			var ability = new ChangeBuyoutRateAbilityModel(TimeProvider.time, TimeProvider.time.Add(spec.skillParam.time), m_area, m_abilityHash, user);
			// The ability goes into the session-wide abilities, not the building's own list; it
			// runs from TimeProvider.time to that time plus the skill's time, e.g. 10:00 to 10:30
			// for a 30-minute skill.
			Session.current.abilities.Add(ability);
			return true;
		}
	}

	/// <summary>
	/// ChangeBuyoutCoin action execution.
	/// </summary>
	public static partial class BuildingActionExtention {
		/// <summary>
		/// アクティブスキル：範囲内の買収に必要なコインを増やす
		/// </summary>
		public static ChangeBuyoutCoinAction SetChangeBuyoutArea(this IHasUserExecutor user, BuildingModel building, RectArea area) {
			return UserActionExecutions.Execute(user, new ChangeBuyoutCoinAction(building, area));
		}
	}
}
