/*
 * Runs a building's active skill that gives the building an ability to auto-collect from other
 * buildings for a limited time. The constructor fixes the ability hash: it reuses the hash of an
 * existing ability of that kind or generates a new one. ExecuteImpl either adds a new ability with
 * that hash or refreshes the existing one's time window. It then emits the building and user
 * events and marks the session dirty.
 */
using System.Linq;
using President.Grid;
using President.Models.Skills;

namespace President.Models {
	/// <summary>
	/// 範囲内の建物から自動回収するAbilityをもつ.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_autoCollectOther, "範囲内の建物から自動回収するAbilityを自身に付与する")]
	[MultiPlayAction(false)]
	public class AutoCollectOtherSkillAction : BuildingAction {
		// 新規に付与するAbilityのhashのため、ここだけ初期化
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AutoCollectOtherSkillAction() {
		}

		public AutoCollectOtherSkillAction(BuildingModel building)
			: base(building) {
			// abilityHashの作成
			AutoCollectOtherBuildingAbilityModel hasModel = building.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault();
			// The hash is chosen at construction and serialized, so ExecuteImpl uses the stored
			// value and does not generate its own.
			if (hasModel == null) {
				m_abilityHash = HashGenerator.defaultGenerator.Generate();
			} else {
				m_abilityHash = hasModel.hash;
			}
		}

		public override bool ExecuteImpl(UserModel user) {
			BuildingModel building = GetValue(user.buildings);

			// When the building cannot be resolved, the cool time, ability change and events are
			// skipped, but the session is still marked dirty and true is returned.
			if (building != null) {
				building.SetActiveSkillCoolTimeStart(TimeProvider.time);

				// The ability change happens inside the Modify scope, which closes before
				// SKILL_INVOKE is emitted.
				using (user.buildings.Modify(building, true)) {
					AutoCollectOtherActiveSkill spec = building.def.activeSkill as AutoCollectOtherActiveSkill;
					AutoCollectOtherBuildingAbilityModel abilityModel = building.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault();
					// Both branches use the window from the action time to that time plus the
					// skill's time, e.g. 10:00 with a two-hour skill gives 10:00 to 12:00.
					if (abilityModel == null) {
						// abilityの追加
						AutoCollectOtherBuildingAbilityModel ability = new AutoCollectOtherBuildingAbilityModel(
							                                               start: time,
							                                               finish: time + spec.skillParam.time,
							                                               hash: m_abilityHash
						                                               );
						building.abilities.Add(ability);
					} else {
						abilityModel.UpdateStatus(time, time + spec.skillParam.time);
					}

					// BUILDING_ABILITY is emitted in both the add and the update case.
					building.Emit(BuildingModel.EventType.BUILDING_ABILITY, null);
				}

				user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, null, null, null));
			}

			currentSession.SetDirty();
			return true;
		}
	}

	/// <summary>
	/// UserModel action execution.
	/// </summary>
	public static partial class BuildingActionExtention {
		/// <summary>
		/// 範囲内の建物から自動回収するAbilityを獲得する.
		/// </summary>
		public static AutoCollectOtherSkillAction AutoCollectOtherSkill(this IHasUserExecutor user, BuildingModel building) {
			return UserActionExecutions.Execute(user, new AutoCollectOtherSkillAction(building));
		}
	}
}
