/*
 * Variant of the item-collection action with its own action type for offline collection. It adds
 * no fields or logic, so the parent's prepare and execute steps run unchanged.
 */
using System;

namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Building_collectItemOffline, "自動生産アイテムのオフライン回収")]
    public class CollectItemOfflineAction : CollectItemAction
    {
        public CollectItemOfflineAction()
        {
        }

        public CollectItemOfflineAction(BuildingModel building, Def<President.Models.Defs.ItemDef>.Ref item, int count,
            DateTime collectedAt) : base(building, item, count, collectedAt)
        {
        }
    }
}
