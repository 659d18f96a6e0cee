/*
 * Runs a building's active skill that shortens coin production for the session user's finished
 * coin-supplying buildings lying wholly inside a rectangle. The constructor picks the targets once
 * and stores them as serializable references. ExecuteImpl resolves those references against the
 * executing user's buildings, starts the caster's cool time and boosts each target. The extension
 * method builds the action and hands it to UserActionExecutions.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// 範囲内の商業施設を時短する.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_boostCoinCommercial, "範囲内の自分の商業施設を時短する")]
	[MultiPlayAction(false)]
	public class AreaBuildingBoostCoinAction : SingleTargetAction<BuildingModel> {
		/// <summary>
		/// References fixed at construction; ExecuteImpl reads only this list and does not search
		/// the area again.
		/// </summary>
		[SerializableField("buildingHashes")]
		protected List<Models.CollectionManager<BuildingModel>.Ref> m_buildingHashes = new List<CollectionManager<BuildingModel>.Ref>();

		public AreaBuildingBoostCoinAction() {
		}

		/// <summary>
		/// コンストラクタ.
		/// BuildingSkill_boostCoinCommercialに使用する.
		/// </summary>
		/// <param name="building">Building.</param>
		/// <param name="area">Area.</param>
		public AreaBuildingBoostCoinAction(BuildingModel building, RectArea area)
			: base(building) {
			m_buildingHashes = new List<CollectionManager<BuildingModel>.Ref>();
			UserModel currentUser = Session.current.user;

			// A building qualifies only if it is completed, supplies coins and its whole area lies
			// inside the given area; partial overlap is excluded, and the list is empty when
			// nothing qualifies.
			m_buildingHashes = currentUser.buildings.userBuildings[currentUser]
				.Where(x => x.completed).Where(x => x.IsCoinSupplier())
				.Where(x => President.Models.IAreaExtensions.IsSuperSetOf(area, x.GetArea()))
				.Select(x => new CollectionManager<BuildingModel >.Ref(x))
				.ToList();
		}

		public override bool ExecuteImpl(UserModel user) {
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			foreach (var buildingRef in m_buildingHashes) {
				var b = buildingRef.GetValue(user.buildings);
				// The action time minus the building's increaseTime gives the instant passed to
				// BoostCoin, e.g. action time 12:00 with increaseTime 30 minutes gives 11:30.
				System.DateTime boostTime = this.time - b.increaseTime;
				b.BoostCoin(boostTime);
			}
			return true;
		}
	}

	public static partial class BuildingActionExtention {
		/// <summary>
		/// アクティブスキル：商業施設のコインの進行を時短する.
		/// </summary>
		public static AreaBuildingBoostCoinAction AreaBuildingBoostCoin(this IHasUserExecutor user, BuildingModel building, RectArea area) {
			return UserActionExecutions.Execute(user, new AreaBuildingBoostCoinAction(building, area));
		}
	}
}
