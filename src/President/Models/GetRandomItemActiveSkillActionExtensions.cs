/*
 * Wraps a building in a GetRandomItemActiveSkillAction and returns the action that
 * UserActionExecutions.Execute hands back for the given user.
 */
namespace President.Models
{
    /// <summary>
    ///ランダムアイテム獲得スキル
    /// </summary>
    static class GetRandomItemActiveSkillActionExtensions
    {
        public static GetRandomItemActiveSkillAction GetRandomItemSkill(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetRandomItemActiveSkillAction(building));
        }
    }
}
