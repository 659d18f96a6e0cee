/*
 * Works out how much of a battle reward's extraValue came on top of the reward's own value by
 * testing the reward against six known reward types in turn.
 */
namespace President.Models
{
    static class BattleRewardModelExtensions
    {
        /// <summary>
        /// 個人成績による、法人からの基礎支給分に追加された分を算出して返す
        /// Returns how far extraValue exceeds the base value of a known reward type; unknown or
        /// null rewards give 0.
        /// </summary>
        public static int GetExtraValueOffset(this BattleRewardModel model)
        {
            // Casts are tried in this order and the first match decides; for example, extraValue
            // 150 on a CoinReward of value 100 gives 50, and an extraValue below the value gives a
            // negative result.
            var coinReward = model.reward as CoinReward;
            if (coinReward != null)
                return model.extraValue - coinReward.value;

            var goldReward = model.reward as GoldReward;
            if (goldReward != null)
                return model.extraValue - goldReward.value;

            var battlePointReward = model.reward as BattlePointReward;
            if (battlePointReward != null)
                return model.extraValue - battlePointReward.value;

            var developmentPointReward = model.reward as DevelopmentPointReward;
            if (developmentPointReward != null)
                return model.extraValue - developmentPointReward.value;

            var itemReward = model.reward as ItemReward;
            if (itemReward != null)
                return model.extraValue - itemReward.value;

            var buildingReward = model.reward as BuildingReward;
            if (buildingReward != null)
                return model.extraValue - buildingReward.value;

            // Reached when reward is null or of another type; a null model throws before this, at
            // the first read of model.reward.
            return 0;
        }

    }
}
