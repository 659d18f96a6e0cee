/*
 * Wraps a building in a GetCoinActiveSkillAction and returns what UserActionExecutions.Execute
 * yields for the user.
 */
namespace President.Models
{
    static class GetCoinActiveSkillActionExtensions
    {
        public static GetCoinActiveSkillAction GetCoinActiveSkill(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinActiveSkillAction(building));
        }
    }
}
