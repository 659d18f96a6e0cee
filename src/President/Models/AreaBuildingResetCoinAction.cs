/*
 * Runs a building's active skill that resets coin amounts for finished coin-supplying buildings
 * inside a rectangle. The constructor selects targets from the session user's building collection
 * and keeps only those whose owner is not that user. ExecuteImpl resolves the stored references,
 * starts the caster's cool time and calls ResetCoin on each target with the action's time. The
 * extension method builds and executes the action.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// 範囲内の商業施設のコイン量をリセットする.
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.BuildingSkill_resetCollectCoinCommercial, "範囲内の自分の商業施設をコイン量をリセットする")]
	public class AreaBuildingResetCoinAction : SingleTargetAction<BuildingModel> {
		[SerializableField("buildingHashes")]
		protected List<Models.CollectionManager<BuildingModel>.Ref> m_buildingHashes = new List<CollectionManager<BuildingModel>.Ref>();

		public AreaBuildingResetCoinAction() {
		}

		/// <summary>
		/// コンストラクタ.
		/// BuildingSkill_resetCollectCoinCommercialに使用する.
		/// </summary>
		/// <param name="building">Building.</param>
		/// <param name="area">Area.</param>
		public AreaBuildingResetCoinAction(BuildingModel building, RectArea area)
			: base(building) {
			m_buildingHashes = new List<CollectionManager<BuildingModel>.Ref>();
			UserModel currentUser = Session.current.user;

			// The filter keeps buildings whose owner is not the current user, that are completed,
			// that supply coins, and whose area lies fully inside the given area.
			m_buildingHashes = currentUser.buildings
				.Where(x => !x.user.IsSameUser(currentUser))
				.Where(x => x.completed).Where(x => x.IsCoinSupplier())
				.Where(x => President.Models.IAreaExtensions.IsSuperSetOf(area, x.GetArea()))
				.Select(x => new CollectionManager<BuildingModel>.Ref(x))
				.ToList();
		}

		public override bool ExecuteImpl(UserModel user) {
			BuildingModel building = GetValue(user.buildings);
			// The cool time starts from TimeProvider.time, while the resets below use the action's
			// own time.
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			foreach (var buildingRef in m_buildingHashes)
			{
				var b = buildingRef.GetValue(user.buildings);
				// Every target is reset with the same action timestamp.
				b.ResetCoin(time);
			}
			return true;
		}
	}

	/// <summary>
	/// UserModel action execution.
	/// </summary>
	public static partial class BuildingActionExtention {
		/// <summary>
		/// アクティブスキル：商業施設のコイン量をリセットする.
		/// </summary>
		public static AreaBuildingResetCoinAction AreaBuildingResetCoin(this IHasUserExecutor user, BuildingModel building, RectArea area) {
			return UserActionExecutions.Execute(user, new AreaBuildingResetCoinAction(building, area));
		}
	}
}
