/*
 * Wraps a stored building, a count and a list of rewards in a StorageBuildingConvertAction and
 * returns the result of UserActionExecutions.Execute.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
    internal static class StorageBuildingConvertActionExtensions
    {
        public static StorageBuildingConvertAction Convert(this IHasUserExecutor user, StorageBuildingModel model, int num, List<Reward> toPresentReward)
        {
            var action = new StorageBuildingConvertAction(model, num, toPresentReward);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
