/*
 * Grants items from a building's automatic generator in proportion to the hp that an attacker's
 * hit removes. PrepareImpl reads the generator and computes the count from the current hp and the
 * pending damage, so it needs to run before that damage is applied. ExecuteImpl adds the items to
 * the user's inventory and emits an ATTACK event from the attacker when the count is positive.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>アタッカーが建物のアイテムを回収するアクション</summary>
    [PresidentAction(ActionType.Attacker_collectItem, "自動生産アイテムを回収")]
    public class AttackerCollectItemAction : AttackerAction
    {

        /// <summary>アイテム</summary>
        [SerializableField("itemId")]
        protected Def<ItemDef>.Ref m_item;


        /// <summary>数</summary>
        [SerializableField("count")]
        protected int m_count;

        /// <summary>回収した日時</summary>
        [SerializableField("collectedAt")]
        protected System.DateTime m_collectedAt;

        int m_damage;

        public AttackerCollectItemAction() { }

        public AttackerCollectItemAction(AttackerModel attacker, BuildingModel building, System.DateTime collectedAt, int damage) : base(attacker, building)
        {
            m_collectedAt = collectedAt;
            m_damage = damage;
        }

        public override bool PrepareImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            if (building != null)
            {
                var generator = building.GetGenerateItem();
                m_item = generator.item.Reference;
                var count = generator.count;
                // This uses the same proportional rule as coins. A generator count of 4, hp 100 of
                // 100 and damage 60 give an old share of 4 and a new share of 4*40/100 = 1, so 3
                // items. The difference is clamped at 0.
                int oldCount = count * building.hp / building.buildingParam.hp;
                int newCount = count * System.Math.Max(building.hp - m_damage, 0) / building.buildingParam.hp;
                m_count = Mathi.Max(oldCount - newCount, 0);
            }
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // When no item was earned, for example because the building was missing in Prepare,
            // Execute does nothing and returns true.
            if (m_count > 0)
            {
                var model = m_attacker.GetValue(user.session.attackers);
                var building = GetValue(user.buildings);
                if (model == null || building == null)
                {
                    return false;
                }

                // The clamp in Prepare keeps m_count at zero or above before this uint cast.
                user.items.TryAdd(m_item.Value, (uint)m_count);
                user.SetDirty();

                model.Emit(new AttackerModel.Event(AttackerModel.EventType.ATTACK, model, building));
            }
            return true;
        }
    }
}

namespace Core
{
    internal static class AttackerCollectItemExtensions
    {
        public static AttackerCollectItemAction AttackerCollectItem(this IHasUserExecutor user, AttackerModel attacker, BuildingModel building, System.DateTime collectedAt, int damage)
        {
            var action = new AttackerCollectItemAction(attacker, building, collectedAt, damage);
            return user.Execute(action);
        }
    }
}
