/*
 * Wraps a source building, the target data and a session in a TakeHappeningAction and returns what
 * UserActionExecutions.Execute yields.
 */
using System.Collections.Generic;
namespace President.Models
{
    static class TakeHappeningActionExtensions
    {
        public static TakeHappeningAction TakeHappening(this IHasUserExecutor user, BuildingModel srcBuilding, IEnumerable<TakeHappeningAction.Data> targets, Session session)
        {
            return UserActionExecutions.Execute(user, new TakeHappeningAction(srcBuilding, targets, session));
        }
    }
}
