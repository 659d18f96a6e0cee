/*
 * Prepare locks the building and then runs the base prepare. Execute hands the building to the
 * collection's Left method and marks the session dirty.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 他人の町から建物情報を削除
	/// </summary>
	[PresidentAction(ActionType.Building_left)]
	[MultiPlayAction(false)]
	public class BuildingLeftAction : BuildingAction {

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BuildingLeftAction() {
		}

		/// <summary>
		/// 引数付きコンストラクタ
		/// </summary>
		public BuildingLeftAction(BuildingModel building)
			:base(building)
		{

		}

		// データの準備
		public override bool PrepareImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			this.Lock(building);

			return base.PrepareImpl(user);
		}

		// 実行
		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);

			// Uses Left rather than the Remove call the delete action makes.
			user.buildings.Left(building);

			this.currentSession.SetDirty();

			return true;
		}
	}
}
