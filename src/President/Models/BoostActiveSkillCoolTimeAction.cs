/*
 * Runs a building's active skill that shortens the active-skill cool time of other buildings whose
 * areas overlap the caster's effect area. PrepareImpl chooses the targets and stores them as
 * references. ExecuteImpl resolves those references and skips any that no longer resolve. When the
 * user is manageable, the boost runs inside a SKILL_INVOKE callback that also unlocks actions;
 * otherwise it runs at once. The extension method returns the action object itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Grid;
using President.Models.Skills;

namespace President.Models {
	/// <summary>
	/// 範囲内の建物のActiveCoolTimeを時短する.
	/// </summary>
	[MultiPlayAction(isRequiredManage:true)]
	[PresidentAction(ActionType.BuildingSkill_boostActiveSkillCoolTime)]
	public class BoostActiveSkillCoolTimeAction : SingleTargetAction<BuildingModel> {
		[SerializableField("boostSkillBuildings", "スキルブーストされる建物ハッシュ")]
		protected List<Models.CollectionManager<BuildingModel>.Ref> m_boostSkillBuildings = new List<Models.CollectionManager<BuildingModel>.Ref>();

		public BoostActiveSkillCoolTimeAction() {
		}

		public BoostActiveSkillCoolTimeAction(BuildingModel building)
			: base(building) {
		}

		/// <summary>
		/// チームマルチでテクノロジー効果で本アクションを実行した際に、対象建物が抜け落ちる場合がある問題に対応する.
		/// </summary>
		/// <returns>The impl.</returns>
		/// <param name="user">User.</param>
		public override bool PrepareImpl(UserModel user) {
			// The target set is computed here, not in the constructor, and stored in
			// m_boostSkillBuildings for ExecuteImpl.
			BuildingModel model = GetValue(user.buildings);

			IEnumerable<BuildingModel> targetBuildings = Enumerable.Empty<BuildingModel>();

			// In team multiplay, candidates come from the team's buildings and must have an active
			// skill. Otherwise they come from activeSkillBuildings. In both cases the filter drops
			// buildings whose skill is this same boost skill and those whose skill can already be
			// invoked. It keeps buildings whose area only needs to collide with the effect area.
			if (Session.current.isTeamMulti) {
				targetBuildings = user.buildings.teamBuildings[user]
					.Where(x => x.HasActiveSkill()).Where(x => !(x.def.activeSkill is BoostActiveSkillCoolTime))
					.Where(x => !x.CanInvokeActiveSkill()) // アクティブスキルの発動可能なビルはブーストしない
					.Where(x => President.Models.IAreaExtensions.IsCollided(model.GetEffectArea(), x.GetArea())).ToList();
			} else {
				targetBuildings = user.buildings.activeSkillBuildings[user]
					.Where(x => !(x.def.activeSkill is BoostActiveSkillCoolTime))
					.Where(x => !x.CanInvokeActiveSkill()) // アクティブスキルの発動可能なビルはブーストしない
					.Where(x => President.Models.IAreaExtensions.IsCollided(model.GetEffectArea(), x.GetArea())).ToList();
			}

			// When there are no targets, the list keeps whatever it held before.
			if (targetBuildings.Any()) {
				m_boostSkillBuildings = targetBuildings.Select(x => new CollectionManager<BuildingModel>.Ref(x)).ToList();
			}

			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			List<BuildingModel> targetBuildings = new List<BuildingModel>();
			foreach (var buildingRef in m_boostSkillBuildings) {
				var b = buildingRef.GetValue(user.buildings);
				// References that no longer resolve are skipped.
				if (b != null) {
					targetBuildings.Add(b);
				}
			}

			// The first delegate boosts the targets and then calls ActionUnlock, and the second
			// calls ActionLock; when they run is left to the SKILL_INVOKE handlers. In the other
			// branch no event is emitted.
			if (IsManageable(user)) {
				user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, targetBuildings, () => {
					foreach(var x in targetBuildings) {
						x.BoostActiveSkill();
					}

					Session.current.ActionUnlock();
				}
				, () => {
					Session.current.ActionLock();
				}));
			} else {
				foreach (var x in targetBuildings) {
					x.BoostActiveSkill();
				}
			}

			// This marks Session.current.user dirty, not the user passed in.
			Session.current.user.SetDirty();
			return true;
		}
	}

	/// <summary>
	/// BoostActiveSkillCoolTime action execution.
	/// </summary>
	public static partial class BuildingActionExtention {
		/// <summary>
		/// アクティブスキル：範囲内のアクティブスキル発動可能ビルの残り時間のブースト
		/// </summary>
		public static BoostActiveSkillCoolTimeAction GetBoostActiveSkillCoolTimeActiveSkill(this IHasUserExecutor user, BuildingModel building) {
			// The constructed action is returned directly rather than the result of Execute.
			var action = new BoostActiveSkillCoolTimeAction(building);
			UserActionExecutions.Execute(user, action);
			return action;
		}
	}
}
