/*
 * Pairs a source building with a target building in a FeverMiningActiveSkillAction, hands it to
 * UserActionExecutions.Execute and returns its result.
 */
namespace President.Models
{
    /// <summary>
    ///フィーバーマイニングスキル
    /// </summary>
    static class FeverMiningActiveSkillActionExtensions
    {
        public static FeverMiningActiveSkillAction FeverMining(this IHasUserExecutor user, BuildingModel building, BuildingModel target)
        {
            return UserActionExecutions.Execute(user, new FeverMiningActiveSkillAction(building, target));
        }
    }
}
