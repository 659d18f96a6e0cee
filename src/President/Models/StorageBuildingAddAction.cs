/*
 * Defines two actions that move placed buildings into storage, one for a single building and one
 * for a set picked by a rectangle, plus Core extensions that build and execute them. Each action
 * resolves its buildings and fails if any of them cannot be removed. Otherwise it purges each
 * building, takes it off the board and, when IsManageable holds, adds one copy of its
 * buildingParam to storageBuildings. Every tracker in the current session is told about each moved
 * building through ManipulateDeck, and the session is marked dirty once at the end.
 */
namespace President.Models
{
    using Core;
    using President.Grid;
    using System.Collections.Generic;
    using System.Linq;

    [MultiPlayActionAttribute(false), PresidentAction(ActionType.StorageBuilding_addByRange, null)]
    public class StorageBuildingAddByRangeAction : PresidentAction
    {
        [SerializableField("updates", "更新する建物")]
        protected List<Entry> m_updates;
        /// <summary>
        /// The rectangle's corners are recorded from area.x, area.y, area.maxX and area.maxY, while
        /// ExecuteImpl works only from m_updates.
        /// </summary>
        [SerializableField("fromX", "", null)]
        protected int m_fromX;
        [SerializableField("fromY", "", null)]
        protected int m_fromY;
        [SerializableField("toX", "", null)]
        protected int m_toX;
        [SerializableField("toY", "", null)]
        protected int m_toY;

        public StorageBuildingAddByRangeAction()
        {
        }

        public StorageBuildingAddByRangeAction(IEnumerable<BuildingModel> bs, RectArea area) 
        {
            this.m_updates = bs.Select(b => new Entry(b)).ToList<Entry>();
            this.m_fromX = area.x;
            this.m_fromY = area.y;
            this.m_toX = area.maxX;
            this.m_toY = area.maxY;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            List<BuildingModel> buildingList = this.m_updates.Select(u => u.building.GetValue(user.buildings)).ToList();
            // The check covers the whole list before anything changes, so one unremovable building
            // makes the action fail with no building moved.
            if (buildingList.Any(b => !user.buildings.IsRemovable(b)))
            {
                return false;
            }
            foreach (BuildingModel b in buildingList)
            {
                b.PurgeInsufficients();
                user.buildings.Remove(b);
                b.Delete();
                if (this.IsManageable(user))
                {
                    user.storageBuildings.Add(b.buildingParam, 1, false, true);
                }
                // Each loop iteration captures its own b, because C# 5 and later give every
                // foreach iteration a fresh variable. Each callback therefore reports the building
                // from its own iteration.
                base.ManipulateDeck(() =>
                {
                    foreach (ITracker tracker in this.currentSession.trackers)
                    {
                        tracker.MoveToStorage(b);
                    }
                });
            }
            this.currentSession.SetDirty();
            return true;
        }

        /// <summary>
        /// Pairs a building reference with the version the building had before the action was
        /// built.
        /// </summary>
        public class Entry
        {
            [SerializableField("hash", null)]
            public CollectionManager<BuildingModel>.Ref building;
            [SerializableField("version", null)]
            public XorInt version;

            public Entry()
            {
            }

            public Entry(BuildingModel b)
            {
                // The version is read before UpdateVersion runs, so the entry keeps the old value.
                // For example, a building at version 5 is recorded as 5, and UpdateVersion is then
                // called on it.
                this.version = b.version;
                b.UpdateVersion();
                this.building = b.Reference();
            }
        }
    }

    [MultiPlayActionAttribute(false), PresidentAction(ActionType.StorageBuilding_add, null)]
    public class StorageBuildingAddAction : BuildingAction
    {
        public StorageBuildingAddAction()
        {
        }

        public StorageBuildingAddAction(BuildingModel building) : base(building)
        {
        }

        public override bool ExecuteImpl(UserModel user)
        {
            BuildingModel model = GetValue(user.buildings);
            // A building that cannot be removed makes the action fail with nothing changed.
            if (!user.buildings.IsRemovable(model))
            {
                return false;
            }
            model.PurgeInsufficients();
            model.Delete();
            user.buildings.Remove(model);

            if (IsManageable(user))
            {
                user.storageBuildings.Add(model.buildingParam, 1, false, true);
            }
            base.ManipulateDeck(() =>
            {
                foreach (ITracker tracker in this.currentSession.trackers)
                {
                    tracker.MoveToStorage(model);
                }
            });
            currentSession.SetDirty();
            return true;
        }

    }
}
namespace Core
{
    using President.Models;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    internal static class StorageExtensions
    {
        public static StorageBuildingAddAction Store(this IHasUserExecutor user, BuildingModel model)
        {
            StorageBuildingAddAction action = new StorageBuildingAddAction(model);
            return UserActionExecutions.Execute<StorageBuildingAddAction>(user, action);
        }

        public static StorageBuildingAddByRangeAction RectStore(this IHasUserExecutor user, IEnumerable<BuildingModel> models, RectArea rect)
        {
            StorageBuildingAddByRangeAction action = new StorageBuildingAddByRangeAction(models, rect);
            return UserActionExecutions.Execute<StorageBuildingAddByRangeAction>(user, action);
        }
    }
}
