/*
 * Records a logout coin-collection contract from a building's skill as an area ability. The
 * ability hash is generated once at construction and serialized, so execution reuses the same
 * hash. ExecuteImpl starts the building's skill cool time and adds a ContractMerchantAbilityModel
 * that runs from now until now plus the skill's time parameter.
 */
using System;
using President.Models;
using President.Models.Skills;
using UnityEngine;

namespace President.Models {
   [MultiPlayAction(false)]
   [PresidentAction(ActionType.BuildingSkill_collectCoinCommercialLogout, "商人契約時")]
   public class ContractMerchantAction : SingleTargetAction<BuildingModel> {

      [SerializableField("abilityHash")]
      protected string m_abilityHash;

      public ContractMerchantAction() { }
      public ContractMerchantAction(BuildingModel building) : base(building) {
         m_abilityHash = HashGenerator.defaultGenerator.Generate();
      }

      public override bool ExecuteImpl(UserModel user) {
         var building = GetValue(user.buildings);
         var skill = building.def.activeSkill as CollectCoinWhileLogout;

         //スキルの使用時間を記録する。
         building.SetActiveSkillCoolTimeStart(TimeProvider.time);

         // Start and end both come from TimeProvider.time; a skill time of one hour yields an
         // ability ending one hour after execution.
         var ability = new ContractMerchantAbilityModel(TimeProvider.time, TimeProvider.time.Add(skill.skillParam.time), m_abilityHash, user);

         //アビリティとして記録する。
         Session.current.abilities.Add(ability);
         return true;
      }
   }
}
