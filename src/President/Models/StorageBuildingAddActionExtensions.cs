/*
 * Puts buildings into storage through UserActionExecutions.Execute: Store wraps one building, and
 * RectStore wraps a sequence of buildings together with the chosen RectArea.
 */
using System.Collections.Generic;

namespace President.Models
{
    static class StorageBuildingAddActionExtensions
    {
        public static StorageBuildingAddAction Store(this IHasUserExecutor user, BuildingModel model)
        {
            var action = new StorageBuildingAddAction(model);
            return UserActionExecutions.Execute(user, action);
        }

        /// <summary>
        /// 選んだ範囲の建物を在庫に入れる。
        /// </summary>
        public static StorageBuildingAddByRangeAction RectStore(this IHasUserExecutor user, IEnumerable<BuildingModel> models, RectArea rect)
        {
            // The models sequence is handed over as it is, so a lazy query is evaluated only if
            // the action reads it.
            var action = new StorageBuildingAddByRangeAction(models, rect);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
