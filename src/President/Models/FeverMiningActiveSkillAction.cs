/*
 * Starts a mining fever on a target building through a skill building. If the skill building
 * resolves, ExecuteImpl starts its cool time and puts the target's mining record into fever until
 * now plus the skill's time parameter. It then raises MINING_FEVER on the target: through the
 * SKILL_INVOKE presentation callback for a manageable user, and immediately otherwise. If the
 * skill building does not resolve, nothing changes and the method still returns true.
 */
using System;
using System.Collections.Generic;
using President.Models;
using President.Models.Skills;

namespace President.Models {
   [PresidentAction(ActionType.BuildingSkill_miningFever)]
   public class FeverMiningActiveSkillAction : DoubleTargetAction<BuildingModel, BuildingModel> {
      public FeverMiningActiveSkillAction() { }

      public FeverMiningActiveSkillAction(BuildingModel building, BuildingModel target)
          : base(building, target) { }

      public override bool ExecuteImpl(UserModel user) {
         var building = GetPrimaryValue(user.buildings);

         if (building != null) {
            var skill = building.def.activeSkill as FeverMiningActiveSkill;

            var target = GetSecondaryValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);

            var mining = currentSession.minings.GetFromBuildingModel(target);
            // The fever end is an absolute time: a skill time of 30 minutes ends the fever 30
            // minutes after TimeProvider.time at execution.
            mining.SetFever(TimeProvider.time.Add(skill.skillParam.time));

            var targets = new List<BuildingModel>();
            targets.Add(target);

            var context = new Grid.SkillInvokeContext(building, targets,
               () => {
                  target.Emit(BuildingModel.EventType.MINING_FEVER, null);
               }, null);

            if (IsManageable(user))
               user.Emit(UserModel.EventType.SKILL_INVOKE, context);
            else
               target.Emit(BuildingModel.EventType.MINING_FEVER, null);
         }
         return true;
      }
   }
}
