/*
 * Defines a single-player action that spends gold to raise a user's notice by a store building
 * definition's quantity, and a Core extension that builds and runs it. The gold charge happens in
 * PrepareImpl and the gain in ExecuteImpl. Each step acts only when IsManageable holds for the
 * user, and both report success either way.
 */
using President.Models.Defs;


namespace President.Models.Actions.Storage
{
    [MultiPlayActionAttribute(false), PresidentAction(ActionType.StorageBuilding_buyWithGold, null)]
    public class StorageBuildingBuyWithGoldAction : PresidentAction
    {
        [SerializableField("storeBuildingId", null)]
        private Def<StoreBuildingDef>.Ref m_storeBuilding;
        [SerializableField("gold", null)]
        private int m_gold;

        public StorageBuildingBuyWithGoldAction()
        {
        }

        public StorageBuildingBuyWithGoldAction(StoreBuildingDef def, int gold) 
        {
            this.m_storeBuilding = def.Reference;
            this.m_gold = gold;
        }

        public override bool PrepareImpl(UserModel context)
        {
            if (this.IsManageable(context))
            {
                // The gold amount goes in the middle slot of the price, with zero in the other
                // two.
                PriceModel fee = new PriceModel(0, this.m_gold, 0);
                context.Pay(fee);
            }
            return true;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            if (this.IsManageable(context))
            {
                StoreBuildingDef value = this.m_storeBuilding.Value;
                // Adds the definition's quantity on each run. For example, notice 10 and quantity
                // 5 gives 15.
                context.notice += value.quantity;
                context.SetDirty();
            }
            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    using President.Models.Actions.Storage;
    using System.Runtime.CompilerServices;

    internal static class BuildingBuyWithGoldExtensions
    {
        public static StorageBuildingBuyWithGoldAction BuildingBuyWithGold(this UserModel user, StoreBuildingDef def, int gold)
        {
            StorageBuildingBuyWithGoldAction action = new StorageBuildingBuyWithGoldAction(def, gold);
            return UserActionExecutions.Execute<StorageBuildingBuyWithGoldAction>(user, action);
        }
    }
}
