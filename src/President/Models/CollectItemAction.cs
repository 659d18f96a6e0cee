/*
 * Records collecting a building's automatically generated item as a serializable action, and
 * supplies the Core factory that builds and runs it. The constructor captures the item reference,
 * count and collection time. PrepareImpl grants development points from the building's generated
 * item. ExecuteImpl applies the collection inside a Modify scope, but only for the session's own
 * user. The factory picks the tutorial subclass when the building carries the tutorial flag.
 */
using System;
using President.Models.Defs;

namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Building_collectItem, "自動生産アイテムを回収")]
    public class CollectItemAction : BuildingAction
    {
        [SerializableField("itemId")]
        protected Def<President.Models.Defs.ItemDef>.Ref m_Items;

        [SerializableField("count")] protected int m_count;

        [SerializableField("bonus")]
        protected bool m_bonus = false;
        
        [SerializableField("collectedAt")]
        protected DateTime m_collectedAt;

        public CollectItemAction()
        {
        }

        public CollectItemAction(BuildingModel building, Def<President.Models.Defs.ItemDef>.Ref item, int count, DateTime collectedAt) : base(building)
        {
            m_Items = item;
            m_count = count;
            m_collectedAt = collectedAt;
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

            // 自動生産アイテムの経験値は、個数 x 元素材のdevelopmentPoint
            var genItem = building.GetGenerateItem();
            // The count is divided by the generated item's batch size and rounded, then multiplied
            // by its points. With count 6, batch size 3 and developmentPoint 5, Round.ToInt(2.0) *
            // 5 gives 10. The double cast keeps the division from truncating before the rounding.
            GainDevelopmentPoint(user, Round.ToInt((double) m_count / genItem.count) * genItem.developmentPoint);

            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            
            // Only the session's own user changes the building. For any other user the action
            // still marks that user dirty and returns true.
            if (self.id == user.id)
            {
                using (user.buildings.Modify(building, true))
                {
                    building.CollectItem(user, building, m_count, m_collectedAt);
                }
            }
            user.SetDirty();
            return true;
        }
    }
}
namespace Core
{
    using System;
    using President;
    using President.Models;
    using President.Models.Defs;

    ///<summary>
    ///PresidentAction用のModelActionFactory
    ///</summary>
    static internal class CollectItemExtensions
    {
        public static CollectItemAction CollectItem(this IHasUserExecutor user, BuildingModel model,
            Def<President.Models.Defs.ItemDef>.Ref item, int count, DateTime collectedAt)
        {
            CollectItemAction act;
            // Clearing the flag here means only the first collection after the building is flagged
            // uses the tutorial action.
            if (model.modifiedForTutorial)
            {
                act = new TutorialCollectItemAction(model, item, count, collectedAt);
                model.modifiedForTutorial = false;
            }
            else
            {
                act = new CollectItemAction(model, item, count, collectedAt);
            }

            return UserActionExecutions.Execute(user, act);
        }

        public static CollectItemOfflineAction CollectItemOffline(this IHasUserExecutor user, BuildingModel model,
            Def<President.Models.Defs.ItemDef>.Ref item, int count, DateTime collectedAt)
        {
            var act = new CollectItemOfflineAction(model, item, count, collectedAt);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
