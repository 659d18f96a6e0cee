using President.Models;

namespace A {
	static class BattleRewardModelExtension {
		/// <summary>
		/// 個人成績による、法人からの基礎支給分に追加された分を算出して返す
		/// </summary>
		/// <returns>The extra value offset.</returns>
		/// <param name="model">モデル</param>
		public static int GetExtraValueOffset (this BattleRewardModel model) {
			var coinReward = model.reward as CoinReward;
			if (coinReward != null) {
				// The offset is extraValue minus the base reward value; a reward of any other type
				// gives 0.
				return model.extraValue - coinReward.value;
			}

			var goldReward = model.reward as GoldReward;
			if (goldReward != null) {
				return model.extraValue - goldReward.value;
			}

			var battlePointReward = model.reward as BattlePointReward;
			if (battlePointReward != null) {
				return model.extraValue - battlePointReward.value;
			}

			var developmentPointReward = model.reward as DevelopmentPointReward;
			if (developmentPointReward != null) {
				return model.extraValue - developmentPointReward.value;
			}

			var itemReward = model.reward as ItemReward;
			if (itemReward != null) {
				return model.extraValue - itemReward.value;
			}

			var buildingReward = model.reward as BuildingReward;
			if (buildingReward != null) {
				return model.extraValue - buildingReward.value;
			}
			return 0;
		}
	}
}
