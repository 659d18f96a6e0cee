/*
 * Awards coins when an attacker damages a building and plays a coin effect on that building's
 * view. PrepareImpl decides both the amount and the grant, using the building's current hp and the
 * pending damage, so it has to run before that damage is applied. ExecuteImpl adds no coins. When
 * something was collected, it checks that both models still exist, marks the user dirty and plays
 * the effects. AttackerAttackBuildingAction calls it through the Core extension just before it
 * applies its damage.
 */
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using System;

namespace President.Models
{
    /// <summary>アタッカーが建物のコインを回収するアクション</summary>
    [PresidentAction(ActionType.Attacker_collectCoin, "コインを回収"), MultiPlayAction(false)]
    public class AttackerCollectCoinAction : AttackerAction
    {
        /// <summary>コインの回収量</summary>
        [SerializableField("collectedCoin")]
        protected int m_collectedCoin;

        /// <summary>回収前に減っていたHP</summary>
        int m_damage;

        public AttackerCollectCoinAction() { }
        public AttackerCollectCoinAction(AttackerModel attacker, BuildingModel building, int damage) : base(attacker, building)
        {
            m_damage = damage;
        }

        public override bool PrepareImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            if (building != null)
            {
                // Later checks override earlier ones. A positive people capacity replaces the coin
                // increase, and a head building's GetCoinActiveSkill value replaces both.
                int maxPeople = 0;
                if (building.CanProduceCoin())
                {
                    maxPeople = (building.buildingParam.GetIncreaseCoin()).ToInt();
                }

                if (building.buildingParam.GetPeopleCapacity() > 0)
                {
                    maxPeople = building.buildingParam.GetPeopleCapacity();
                }

                // 本部の場合は建物パラメーターから研究室コイン生成スキルから拾います
                if (building.IsHead())
                {
                    var skill = building.def.activeSkill as GetCoinActiveSkill;
                    if (skill != null)
                    {
                        maxPeople = skill.skillParam.value.ToInt();
                    }
                }

                // Coins scale with remaining hp using integer division. With maxPeople 10, hp 80
                // of 100 and damage 30, the old share is 8 and the new share is 10*50/100 = 5, so
                // 3 coins are collected. Damage beyond the remaining hp is clamped so the new
                // share never drops below 0.
                int oldCoins = maxPeople * building.hp / building.buildingParam.hp;
                int newCoins = maxPeople * System.Math.Max(building.hp - m_damage, 0) / building.buildingParam.hp;
                m_collectedCoin = Mathi.Max(oldCoins - newCoins, 0);
                // The coins are granted here in Prepare, not in Execute.
                user.coin += m_collectedCoin;
            }
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // With nothing collected, Execute skips every check and returns true.
            if (m_collectedCoin > 0)
            {
                var model = m_attacker.GetValue(user.session.attackers);
                var building = GetValue(user.buildings);
                if (model == null || building == null)
                {
                    return false;
                }

                user.SetDirty();

                // The effects use the building's grid view. The coin shot plays only when a
                // RewardEffectController is attached, but the tap effect always starts.
                var buildingView = SingletonBehaviour<President.Grid.GridFacade>.Instance.Retrieve(building);
                var rewardEffectController = buildingView.GetComponent<President.Grid.RewardEffectController>();
                if (rewardEffectController)
                    rewardEffectController.ShotCoinEffect(true,1,true);
                buildingView.StartTapEffect();
            }
            return true;
        }
    }
}

namespace Core
{
    internal static class AttackerCollectCoinExtensions
    {
        public static AttackerCollectCoinAction AttackerCollectCoin(this IHasUserExecutor user, AttackerModel attacker, BuildingModel model, int damage)
        {
            var action = new AttackerCollectCoinAction(attacker, model, damage);
            return user.Execute(action);
        }
    }
}
