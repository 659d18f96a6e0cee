/*
 * Grants a fixed coin reward from a building skill. The amount is read from the skill's value
 * parameter at construction and kept as a serialized XorInt. PrepareImpl adds it to the user's
 * coins. ExecuteImpl starts the cool time and emits SKILL_INVOKE with no targets, an empty
 * callback and a CoinReward of the same amount.
 */
using System;
using President.Grid;
using President.Models;
using President.Models.Skills;
using President.Tweening;
using UnityEngine;

namespace President.Models {
   /// <summary>
   /// Coin reward skill. 
   /// </summary>
   [PresidentAction(ActionType.BuildingSkill_getCoinBaseBuildingRank)]
	[MultiPlayAction(true)]
   public class GetCoinActiveSkillAction : SingleTargetAction<BuildingModel> {
      [SerializableField("coin")]
      protected XorInt m_coin;

      public GetCoinActiveSkillAction() { }

      public GetCoinActiveSkillAction(BuildingModel building) : base(building) {
         var skill = building.def.activeSkill as GetCoinActiveSkill;
         // The cast to int drops any fractional part of the skill value before it is wrapped.
         m_coin = (XorInt)(int)skill.skillParam.value;
      }

      public override bool PrepareImpl(UserModel user) {
         // The coin is credited here without an IsManageable check; ExecuteImpl only carries the
         // same amount in the event.
         user.coin += (int)m_coin;

         return true;
      }

      public override bool ExecuteImpl(UserModel user) {
         var building = GetValue(user.buildings);
         building.SetActiveSkillCoolTimeStart(TimeProvider.time);

         var skillInvokeContext = new SkillInvokeContext(building, null, () => { }, null);
         skillInvokeContext.coinReward = new CoinReward { value = m_coin };
         user.Emit(UserModel.EventType.SKILL_INVOKE, skillInvokeContext);

         return true;
      }
   }
}
