/*
 * Collects finished items from a building's selectable production. The constructor snapshots the
 * collection-time offset, scaled by production speed, and the collectable count. PrepareImpl locks
 * the building and grants development points summed over completed slots. ExecuteImpl applies the
 * collection for the session's own user and then unlocks the building. The Core factory builds and
 * runs the action.
 */
using System;

namespace President.Models
{
    /// <summary>
    /// 選択製生成アイテムを受け取った時用アクション
    /// </summary>
    [PresidentAction(ActionType.Product_collect, "選択式生成アイテムを回収")]
    [MultiPlayActionAttribute(false)]
    public class FinishProductItemAction : BuildingAction
    {
        [SerializableField("offsetTime", "停電期間を送る")]
        [TemporaryOptionalAttribute]
        protected TimeSpan m_offset;
        
        [SerializableField("count", "回収したアイテムの個数")]
        [OptionalAttribute]
        protected int m_count;

        public FinishProductItemAction()
        {
        }

        public FinishProductItemAction(BuildingModel building) : base(building)
        {
            // The offset is scaled by speedForProduce through Mul, so it is taken at construction
            // rather than when the action runs.
            m_offset = building.GetCollectedAtOffset().Mul((double)building.speedForProduce);
            m_count = building.GetCollectableProductCount();
        }

        // デイリーボーナスで振興協力会社に所属している場合、認可待ちの時はコレクトしないで
        protected override bool DontManipulateVersionInTeam()
        {
            return true;
        }

        // recalcのスキップ
        public override bool IsCollectingAction()
        {
            return true;
        }

        public override bool PrepareImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            // This lock is released at the end of ExecuteImpl, so the two calls must stay paired.
            Lock(building);

            // 選択性生成アイテムの経験値
            float collectableExp = 0;
            // Only completed slots count. With three slots worth 2, 3 and 4 points where the first
            // and last are done, collectableExp is 6 and rounds to 6.
            for (int i = 0; i < building.productItem.GetItemNum(); i++)
            {
                if (building.productItem.isCompletedItem(building, i))
                {
                    collectableExp += building.productItem.GetItem(i).developmentPoint;
                }
            }
            GainDevelopmentPoint(user, Round.ToInt(collectableExp));

            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            
            if (self.id == user.id)
            {
                using (user.buildings.Modify(building, true))
                {
                    building.CollectProduct(user, building, m_count);
                }
                user.SetDirty();
            }
            // Unlock runs whether or not the user matched, which balances the lock taken in
            // PrepareImpl.
            Unlock(building);
            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    using System;

    ///<summary>
    ///FinishProductItemAction用のModelActionFactory
    ///</summary>
    static internal class ProduceCompleteExtensions
    {
        public static FinishProductItemAction ProduceComplete(this IHasUserExecutor user, BuildingModel model)
        {
            var act = new FinishProductItemAction(model);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
