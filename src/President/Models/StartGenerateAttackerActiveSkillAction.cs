/*
 * Defines an action that starts a building's attacker-generation skill. The constructor picks the
 * ability hash up front, reusing the hash of a GenerateAttackerAbilityModel already on the
 * building or else generating a new one. ExecuteImpl returns false for an unresolved building.
 * Otherwise it starts the cooldown, creates the ability if the building has none, resets its
 * generation state and emits SKILL_INVOKE. A Core extension builds and executes it.
 */
namespace President.Models
{
    using President.Grid;
    using System;
    using System.Linq;

    [MultiPlayActionAttribute(false)]
    [PresidentActionAttribute(ActionType.BuildingSkill_startGenerateAttacker, null)]
    public class StartGenerateAttackerActiveSkillAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("abilityHash", null)]
        protected string m_abilityHash;

        public StartGenerateAttackerActiveSkillAction()
        {
        }

        public StartGenerateAttackerActiveSkillAction(BuildingModel building) : base(building)
        {
            // Reusing the existing hash keeps the serialized action pointing at the ability the
            // building already has, so repeated invocations do not produce a new hash for it.
            GenerateAttackerAbilityModel generateAbility = building.abilities.OfType<GenerateAttackerAbilityModel>().FirstOrDefault<GenerateAttackerAbilityModel>();
            if (generateAbility == null)
            {
                this.m_abilityHash = HashGenerator.defaultGenerator.Generate();
            }
            else
            {
                this.m_abilityHash = generateAbility.hash;
            }
        }

        public override bool ExecuteImpl(UserModel invokeUser)
        {
            BuildingModel building = base.GetValue(invokeUser.buildings);
            if (building == null)
            {
                return false;
            }
            building.SetActiveSkillCoolTimeStart(President.TimeProvider.time);

            GenerateAttackerAbilityModel generateAbility;
            using (invokeUser.buildings.Modify(building, false))
            {
                generateAbility = building.generateAttackerAbility;
                if (generateAbility == null)
                {
                    // A new ability starts at the action time, has DateTimeUtil.Never as its end
                    // and uses the hash chosen in the constructor.
                    generateAbility = new GenerateAttackerAbilityModel(time, DateTimeUtil.Never, this.m_abilityHash);
                    building.abilities.Add(generateAbility);
                }
                // Reset on every invoke, for new and reused abilities alike, so a repeated invoke
                // starts the generation count from zero again.
                generateAbility.lastGenerateAt = DateTime.MinValue;
                generateAbility.generateAttackerCount = 0;
            }
            SkillInvokeContext context = new SkillInvokeContext(building, null, delegate
            {
            }, null);
            invokeUser.Emit(UserModel.EventType.SKILL_INVOKE, context);
            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    using System;
    using System.Runtime.CompilerServices;

    internal static class StartGenerateAttackerExtensions
    {
        public static StartGenerateAttackerActiveSkillAction StartGenerateAttacker(this IHasUserExecutor user, BuildingModel building)
        {
            StartGenerateAttackerActiveSkillAction action = new StartGenerateAttackerActiveSkillAction(building);
            return UserActionExecutions.Execute<StartGenerateAttackerActiveSkillAction>(user, action);
        }
    }
}
