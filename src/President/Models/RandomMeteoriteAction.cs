/*
 * Defines an action that starts a building's meteorite skill. It resolves the building, starts its
 * cooldown and adds a MeteoriteAbilityModel covering the given area to the current session's
 * abilities. The ability hash is generated once in the constructor and then serialized, so every
 * run of the same action carries that hash. A Core extension builds and executes it.
 */
namespace President.Models
{
    using President.Models.Skills;
    using System;

    [PresidentActionAttribute(ActionType.BuildingSkill_createMeteorite, "ランダム隕石")]
    [MultiPlayActionAttribute(false)]
    public class RandomMeteoriteAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("area", null)]
        protected RectArea m_area;
        [SerializableField("abilityHash", null)]
        protected string m_abilityHash;

        public RandomMeteoriteAction()
        {
        }

        public RandomMeteoriteAction(BuildingModel building, RectArea area) : base(building)
        {
            this.m_area = area;
            this.m_abilityHash = HashGenerator.defaultGenerator.Generate();
        }

        public override bool ExecuteImpl(UserModel user)
        {
            BuildingModel value = base.GetValue(user.buildings);
            // The building's active skill must be a RandomMeteoriteSkill: the as cast gives null
            // for any other skill type, and the skillParam access below would then throw.
            RandomMeteoriteSkill activeSkill = value.def.activeSkill as RandomMeteoriteSkill;
            value.SetActiveSkillCoolTimeStart(President.TimeProvider.time);

            MeteoriteAbilityModel ability = new MeteoriteAbilityModel(time, time.Add(activeSkill.skillParam.time), this.m_area, this.m_abilityHash, user);
            Session.current.abilities.Add(ability);

            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    using System;
    using System.Runtime.CompilerServices;

    internal static class RandomMeteoriteExtensions
    {
        public static RandomMeteoriteAction RandomMeteorite(this IHasUserExecutor user, BuildingModel building, RectArea area)
        {
            RandomMeteoriteAction action = new RandomMeteoriteAction(building, area);
            return UserActionExecutions.Execute<RandomMeteoriteAction>(user, action);
        }
    }
}
