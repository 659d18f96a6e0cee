/*
 * Runs a building's active skill that brings forward construction and promotion completion for
 * buildings overlapping the caster's effect area. PrepareImpl computes an absolute new start time
 * for each target as its current start minus the skill's time and stores it with a reference in
 * SetBuildingData. ExecuteImpl starts the caster's cool time and applies each stored time through
 * BoostBuildingTime or BoostPromotionTime, skipping references that fail to resolve. It then emits
 * SKILL_INVOKE with the applied buildings and no callbacks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Grid;
using President.Models.Skills;

namespace President.Models {
	/// <summary>
	/// 範囲内の建物completeTimeをブーストする.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_BoostBuildingCompleteTime)]
	[MultiPlayAction(true)]
	public class BoostBuildingCompleteTimeAction : SingleTargetAction<BuildingModel> {
		// 建設中の対象建物
		[SerializableField("completeBuildings", "建設中の対象建物。buildingStartedAtを短縮する")]
		protected List<BoostBuildingCompleteTimeAction.SetBuildingData> m_completeBuildingHashes = new List<SetBuildingData>();
		// Promotion中の対象建物
		[SerializableField("promotionBuildings", "Promotion中の対象建物。promotionのstartedAtを短縮する")]
		protected List<BoostBuildingCompleteTimeAction.SetBuildingData> m_promotionBuildingHashes = new List<SetBuildingData>();

		public BoostBuildingCompleteTimeAction() {
		}

		public BoostBuildingCompleteTimeAction(BuildingModel building)
			: base(building) {
		}

		public override bool PrepareImpl(UserModel user) {
			BuildingModel model = GetValue(user.buildings);
			// The skill definition supplies skillParam.time, which is subtracted from each
			// target's start time.
			BoostBuildingCompleteTimeSKill skill = model.def.activeSkill as BoostBuildingCompleteTimeSKill;

			var incompleteBuildings = user.buildings.incompleteBuildings.GetAll().Where(x => President.Models.IAreaExtensions.IsCollided(model.GetEffectArea(), x.GetArea()));
			// Only buildings that are neither completed nor already completable are shifted. For
			// example, buildStartedAt 09:00 with a skill time of one hour stores 08:00.
			var completeBuildings = incompleteBuildings.Where(x => !x.completed && !x.isCompletable);
			if (completeBuildings.Any()) {
				// SetBuildingData
				m_completeBuildingHashes = completeBuildings.Select(x => new SetBuildingData(new CollectionManager<BuildingModel>.Ref(x),
				                                                                      x.buildStartedAt - skill.skillParam.time)).ToList();
			}

			// Promotions are searched over all of the user's buildings, keeping those still
			// promoting, not yet completable, and overlapping the effect area.
			var promotionBuildings = user.buildings.Where(x => x.isPromoting && !x.isPromotionCompletable)
				.Where(x => President.Models.IAreaExtensions.IsCollided(model.GetEffectArea(), x.GetArea()));
			if (promotionBuildings.Any()) {
				// SetBuildingData
				var promotionBaseBuildings = new HashSet<BuildingModel>();
				foreach (var modelInPromotion in promotionBuildings) {
					promotionBaseBuildings.Add(modelInPromotion.basePromotionModel);
				}

				// The new time comes from the base model's promotion.startedAt, e.g. 14:00 minus
				// one hour gives 13:00.
				m_promotionBuildingHashes = promotionBaseBuildings.Select(x => new SetBuildingData(
										new CollectionManager<BuildingModel>.Ref(x),
				                        x.promotion.startedAt - skill.skillParam.time)).ToList();
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			List<BuildingModel> targetBuildings = new List<BuildingModel>();

			// setTime is an absolute instant computed during preparation, not an offset from now.
			foreach (var data in m_completeBuildingHashes) {
				var model = data.buildingRef.GetValue(user.buildings);
				if (model != null) {
					targetBuildings.Add(model);

					user.buildings.BoostBuildingTime(model, data.setTime);
				}
			}
			foreach (var data in m_promotionBuildingHashes) {
				var model = data.buildingRef.GetValue(user.buildings);
				if (model != null) {
					targetBuildings.Add(model);
					
					user.buildings.BoostPromotionTime(model, data.setTime); 
				}
			}
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, targetBuildings, null, null));


			user.SetDirty();
			return true;
		}

		/// <summary>
		/// 対象建物データ.
		/// </summary>
		public class SetBuildingData {
			/// <summary>
			/// A serializable pair of a building reference and the precomputed time to apply to it.
			/// </summary>
			[SerializableField("buildingHash")]
			protected CollectionManager<BuildingModel>.Ref m_buildingHash;

			[SerializableField("setTime", "時短後の時間")]
			protected DateTime m_setTime;

			public SetBuildingData() { }

			public SetBuildingData(CollectionManager<BuildingModel>.Ref bHash, DateTime sTime) {
				m_buildingHash = bHash;
				m_setTime = sTime;
			}

			public CollectionManager<BuildingModel>.Ref buildingRef {
				get {
					return m_buildingHash;
				}
			}

			public DateTime setTime {
				get {
					return m_setTime;
				}
			}
		}
	}

	/// <summary>
	/// BuildingActionExtention action execution.
	/// </summary>
	public static partial class BuildingActionExtention {
		/// <summary>
		/// アクティブスキル：範囲内の建物をスキル発動時の残り時間から短縮
		/// </summary>
		public static BoostBuildingCompleteTimeAction BoostCompleteBuildings(this IHasUserExecutor user, BuildingModel building) {
			return UserActionExecutions.Execute(user, new BoostBuildingCompleteTimeAction(building));
		}
	}
}
