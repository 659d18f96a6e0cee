/*
 * Links a building to the disasters ("happenings") held in the session. happening is the one
 * registered on this building. happeningEffect also follows indirectHappeningBuilding, so a
 * building hit from elsewhere behaves as affected. Any effect sets availability to 0, and the
 * storing, moving and promotion checks refuse the building. Rescue and prevention come from
 * available supporters of the owner's team or from the session's active-skill buildings.
 * UpdateHappening, CompleteHappening and FailedHappening all act on the direct happening, so one
 * must exist when they are called.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Core;

namespace President.Models
{
	using Defs;
	using President.Models.Skills.Passive;

	partial class BuildingModel
	{
		/// <summary>
		/// 間接多発災害の発生元.
		/// </summary>
		public BuildingModel indirectHappeningBuilding {
			get; set;
		}

		/// <summary>
		/// 災害にあっているか否か
		/// </summary>
		public bool hasHappening {
			get {
				return this.happening != null;
			}
		}
			
		/// <summary>
		/// True for a direct happening or for one that reaches this building through
		/// indirectHappeningBuilding.
		/// </summary>
		public bool hasHappeningEffect {
			get {
				return this.hasHappening || this.happeningEffect != null;
			}
		}

		/// <summary>
		/// 対処可能な建築物が存在するか
		/// </summary>
		public bool hasRescueBuilding{
			get{
				return rescueBuildings.Any();
			}
		}

		/// <summary>
		/// Searches available supporters owned by the user's team for one whose definition can
		/// rescue the given type.
		/// </summary>
		public bool InRescueBuilding(HappeningType type) {
			return
				(from x in BuildingPathing.OwnedByTeam(supporters, user).Available() where x.IsRescuableHappening(type) select x)
					.Any();
		}

		/// <summary>
		/// Same search as InPreventionHappening's sibling, but for supporters whose passive skills
		/// prevent the type; GetPreventionBuildings returns those same buildings.
		/// </summary>
		public bool InPreventionHappening(HappeningType type) {
			return
				(from x in BuildingPathing.OwnedByTeam(supporters, user).Available() where x.IsPreventaleHappening(type) select x)
					.Any();
		}

		public IEnumerable<BuildingModel> GetPreventionBuildings(HappeningType type)
		{
			return from x in BuildingPathing.OwnedByTeam(supporters, user).Available() where x.IsPreventaleHappening(type) select x;
		}
		
		public IEnumerable<BuildingModel> rescueBuildings {
			get {
				// Reads the type of happeningEffect, so an effect must be active;
				// hasRescueBuilding relies on this too.
				return Session.current.buildings.activeSkillBuildings[user].Where(x => x.IsRescuableHappening(this.happeningEffect.type));
			}
		}

		/// <summary>
		/// 適用中の災害.(目の前の建物)
		/// </summary>
		public HappeningModel happening {
			get {
				return Session.current.happenings.GetByBuildingModel(this);
			}
		}
		
		/// <summary>
		/// 適用中の災害.(間接を含める)
		/// </summary>
		public HappeningModel happeningEffect {
			get {
				// The direct happening wins. Otherwise the source building's own direct happening
				// is used, not its indirect one, so effects do not chain across several buildings.
				if (this.happening != null)
					return this.happening;

				if (this.indirectHappeningBuilding != null)
					return this.indirectHappeningBuilding.happening;

				return null;
			}
		}

		public bool IsRescuableHappening(HappeningType type)
		{
			return def.IsRescuableHappening(type);
		}

		public bool IsPreventaleHappening(HappeningType type) 
		{
			// True when any available prevention skill lists this type in its custom parameter.
			return 
				(from x in this.availablePassiveSkills.OfType<HappeningPreventionPassiveSkill>() where x.GetCustomSkillParam<HappeningPreventionPassiveSkill.HappeningSkillParam>().happeningTypes.Contains(type) select x).Any();
		}

		/// <summary>
		/// 稼働率
		/// </summary>
		public float availability {
			get {
				return this.GetAvailability();
			}
		}

		/// <summary>
		/// 災害開始
		/// </summary>
		public void StartHappening(HappeningModel trouble) {
			Session.current.happenings.Add(trouble);

			this.Emit(EventType.HAPPENING_START, trouble);
		}

		/// <summary>
		/// 災害状態の建物にスキルを発動した
		/// </summary>
		public void UpdateHappening(RescueHappeningAction.HappeningResuceSendData action, StaffDef staff) {
			// The happening is updated before HAPPENING_RESCUE is emitted, so listeners see the
			// new state.
			happening.Update(action, staff);
			Emit(EventType.HAPPENING_RESCUE);
		}

		/// <summary>
		/// 災害クリア.
		/// </summary>
		public void CompleteHappening() {
			// Mission flags and conditions are touched only when the session has missions. Each of
			// the three types sets its own recovery flag and advances its own condition by 1, and
			// other types change nothing here.
			if (Session.current.missions != null) {
				if (happening.type == HappeningType.FIRE) {
					Session.current.SetFlgRecoverFire();
					Session.current.missions.CheckCondition<HappeningFireCondition>(null, 1);
				}else if (happening.type == HappeningType.DISEASE) {
					Session.current.SetFlgRecoverDisease();
					Session.current.missions.CheckCondition<HappeningDiseaseCondition>(null, 1);
				}else if (happening.type == HappeningType.DISRUPTION) {
					Session.current.SetFlgRecoverInfraDown();
					Session.current.missions.CheckCondition<HappeningInfraDownCondition>(null, 1);
				}
			}
			// Captures the happening first so the same instance is marked, removed and emitted.
			// Resetting collectedAt restarts the coin timer from the moment of recovery.
			var hm = happening;
			this.collectedAt = TimeProvider.time;
			hm.completed = true;
			Session.current.happenings.Remove(hm);
			this.Emit(EventType.HAPPENING_COMPLETE, hm);
		}

		/// <summary>
		/// 災害　負け状態
		/// </summary>
		public void FailedHappening(DateTime time, string hash) {
			var hm = happening;
			Session.current.happenings.Remove(hm);
			// A lost happening leaves behind an ability that its definition builds from the given
			// time and hash.
			abilities.Add(hm.def.GetUnsupportAbilityModel(time, hash));
			Emit(EventType.HAPPENING_FAIL, hm);
		}

		/// <summary>
		/// 災害の最大進行度に含まれる範囲
		/// </summary>
		/// <returns>The max happening area.</returns>
		public RectArea GetMaxHappeningArea() {
			// Uses the definition's maximum range, while GetHappeningArea uses the happening's
			// current range; both expand the building's own area.
			return BuildingGeometryExtensions.GetArea(this).GetExpandedArea(this.happening.def.GetMaxRange());
		}

		/// <summary>
		/// 現在の災害の適応範囲
		/// </summary>
		/// <returns>The happening area.</returns>
		public RectArea GetHappeningArea() {
			return BuildingGeometryExtensions.GetArea(this).GetExpandedArea(this.happening.GetRange());
		}

		/// <summary>
		/// 指定した災害タイプが適用されているか否かを返す
		/// </summary>
		/// <returns><c>true</c>, if happening was ised, <c>false</c> otherwise.</returns>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public bool IsHappening<T>() where T : HappeningDef {
			if (this.happening == null)
				return false;
			// Checks only the direct happening's definition type; indirect effects are ignored.
			return this.happening.def is T;
		}

		/// <summary>
		/// 建物に適用されている災害のカラーを返す
		/// </summary>
		public Color GetTroubleColor() {
			HappeningDef happeningDef = null;
			// Shows the effect's colour only while its hp is above zero; with no effect, or at
			// zero hp, the colour is white.
			if (hasHappeningEffect)
				happeningDef = happeningEffect.def;
			
			if (happeningDef != null && happeningEffect.hp > 0) {
				return happeningEffect.color;
			}

			return Color.white;
		}

		/// <summary>
		/// 稼働率実装
		/// </summary>
		public float GetAvailability() {
			// Any effect, direct or indirect, gives 0, otherwise 1.
			return this.hasHappeningEffect ? 0 : 1;
		}

		/// <summary>
		/// 自身のスキルで救助可能な災害中の建築物取得
		/// </summary>
		public IEnumerable<BuildingModel> GetRescueBuildings() {
			// Casts the definition's active skill to HappeningBuildingActiveSkill and uses its
			// happening types directly. It returns the owner's happening buildings that belong to
			// the same user or team and whose happening type is in that list.
			var rescueTypes = (this.def.activeSkill as Skills.HappeningBuildingActiveSkill).skillParam.happeningTypes;
			var userModel = user.GetValue(Session.current);
			return userModel.buildings.happeningBuildings
									  .GetAll()
									  .Where(x => x.user.IsSameUserOrTeam(userModel))
									  .Where(x => rescueTypes.Contains(x.happening.type));
		}
	}
}
