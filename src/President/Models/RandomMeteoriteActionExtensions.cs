/*
 * Builds a RandomMeteoriteAction from a building and a RectArea and returns the action that
 * UserActionExecutions.Execute gives back for the user.
 */
namespace President.Models
{
    /// <summary>
    /// 隕石スキル
    /// </summary>
    static class RandomMeteoriteActionExtensions
    {
        public static RandomMeteoriteAction RandomMeteorite(this IHasUserExecutor user, BuildingModel building, RectArea area)
        {
            return UserActionExecutions.Execute(user, new RandomMeteoriteAction(building, area));
        }
    }
}
