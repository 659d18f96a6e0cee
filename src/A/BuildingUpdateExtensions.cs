namespace A {
    using President;
    using President.Grid;
    using President.Models;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Extension helpers that turn a move or rotation of buildings into one BuildingUpdateAction
    /// and run it through the user's executor.
    /// </summary>
    internal static class BuildingUpdateExtensions {
        public static BuildingUpdateAction Modify(this IHasUserExecutor user, BuildingModel model, Vector2 pos, bool rotate, PriceModel price) {
            BuildingUpdateAction action;
            // A building left at the same position and rotation produces no action, so callers
            // must handle a null result.
            if ((model.pos == pos) && (model.rotation == rotate)) {
                return null;
            }
            BuildingUpdateAction.Entry item = new BuildingUpdateAction.Entry(model, pos, rotate);
            List<BuildingUpdateAction.Entry> entries = new List<BuildingUpdateAction.Entry>();
            entries.Add(item);
            action = new BuildingUpdateAction(entries, price);
            return user.Execute<BuildingUpdateAction>(action);
        }

        public static BuildingUpdateAction Modify(this IHasUserExecutor user, List<CTuple<BuildingModel, TemporaryBuildingModel>> updates, PriceModel price) {
            // Returns null only when every building in the list is unchanged; if any one moved,
            // all entries are sent, unchanged ones included.
            if (updates.All<CTuple<BuildingModel, TemporaryBuildingModel>>(x => (x.first.pos == x.second.pos) && (x.first.rotation == x.second.rotation))) {
                return null;
            }
            IEnumerable<BuildingUpdateAction.Entry> entries = updates.Select<CTuple<BuildingModel, TemporaryBuildingModel>, BuildingUpdateAction.Entry>(x => new BuildingUpdateAction.Entry(x.first, x.second.pos, x.second.rotation));
            return user.Execute<BuildingUpdateAction>(new BuildingUpdateAction(entries, price));
        }
    }
}
