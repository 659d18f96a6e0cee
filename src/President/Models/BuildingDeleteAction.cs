/*
 * Sells a building. Execute adds the building's coin value to the user when IsManageable holds,
 * then deletes the building, removes it from the user's buildings and marks the session dirty. The
 * class is marked Obsolete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 建物売却
	/// </summary>
	[PresidentAction(ActionType.Building_delete)]
	[MultiPlayAction(false)]
	[Obsolete]
	public class BuildingDeleteAction : BuildingAction {

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BuildingDeleteAction() {
		}

		/// <summary>
		/// 引数付きコンストラクタ
		/// </summary>
		public BuildingDeleteAction(BuildingModel building)
			:base(building)
		{

		}

		// データの準備
		public override bool PrepareImpl(UserModel context) {
			return false;
		}

		// 実行
		public override bool ExecuteImpl(UserModel user) {
			var building = this.GetValue(user.buildings);

			if (this.IsManageable(user)) {
				user.coin += building.GetCoin();
			}

			// The coin value is read before Delete and Remove, while the building is still in
			// place.
			building.Delete();

			user.buildings.Remove(building);

			this.currentSession.SetDirty();

			return true;
		}
	}
}
