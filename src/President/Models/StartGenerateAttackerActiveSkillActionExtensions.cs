/*
 * Wraps a building in the skill action this method returns, passes it to
 * UserActionExecutions.Execute and returns that call's result.
 */
namespace President.Models
{
    static class StartGenerateAttackerActiveSkillActionExtensions
    {
        public static StartGenerateAttackerActiveSkillAction StartGenerateAttacker(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new StartGenerateAttackerActiveSkillAction(building));
        }
    }
}
