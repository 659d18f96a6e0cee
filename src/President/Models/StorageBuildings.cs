using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// The buildings a user keeps in storage ("storages"): one StorageBuildingModel per building
    /// level with its count. The capacity is pushed in by the user (SetCapacity), cost sums the
    /// stored cost per building group, and OnEvent reports each change unless it is made silently.
    /// </summary>
    public class StorageBuildings : CollectionManager<StorageBuildingModel>
    {
        public enum EventType
        {
            ADD,
            REMOVE,
            UPDATE,
        }

        public class Event
        {
            public Event(EventType type, StorageBuildingModel model)
            {
                this.type = type;
                this.model = model;
            }

            public EventType type { get; private set; }
            public StorageBuildingModel model { get; private set; }
        }

        public event Action<Event> OnEvent = x => { };

        private int m_capacity;
        private StorageCostCalculator m_cost = new StorageCostCalculator();

        public int capacity { get { return m_capacity; } }
        public StorageCostCalculator cost { get { return m_cost; } }

        public void SetCapacity(int capacity)
        {
            m_capacity = capacity;
            OnEvent(new Event(EventType.UPDATE, null));
        }

        /// <summary>
        /// The number of buildings held, counting each stored copy.
        /// </summary>
        public int GetCount()
        {
            int count = 0;
            foreach (var model in elements)
            {
                count += (int)model.count;
            }
            return count;
        }

        public int Count(BuildingParameterDef param)
        {
            var model = Find(param);
            return model != null ? (int)model.count : 0;
        }

        public bool Addable(int count)
        {
            return GetCount() + count <= capacity;
        }

        public bool Addable(BuildingParameterDef param)
        {
            return Addable(1);
        }

        public bool Addable(BuildingParameterDef param, int count)
        {
            return Addable(count);
        }

        /// <summary>
        /// Adds count copies of param. isNew marks the building as newly arrived in storage;
        /// isSilence adds without raising OnEvent.
        /// </summary>
        public void Add(BuildingParameterDef param, int count, bool isNew, bool isSilence)
        {
            var model = Find(param);
            if (model != null)
            {
                model.count = (int)model.count + count;
                m_cost.Change(param.building, count);
            }
            else
            {
                model = new StorageBuildingModel(param, count);
                Add(model);
            }

            if (isNew)
            {
                President.App.Main.Instance.playerPrefsModel.newStorageItems.Add(param);
            }
            if (!isSilence)
            {
                OnEvent(new Event(EventType.ADD, model));
            }
        }

        public void Remove(BuildingParameterDef param, int count)
        {
            var model = Find(param);
            if (model == null)
            {
                return;
            }
            model.count = (int)model.count - count;
            m_cost.Change(param.building, -count);
            OnEvent(new Event(EventType.REMOVE, model));
        }

        /// <summary>
        /// Holds count copies back while an action is pending, so nothing else can spend them;
        /// Restore gives them back. Neither changes the cost nor raises OnEvent.
        /// </summary>
        public void RemoveTemporary(BuildingParameterDef param, int count)
        {
            var model = Find(param);
            if (model != null)
            {
                model.count = (int)model.count - count;
            }
        }

        public void Restore(BuildingParameterDef param, int count)
        {
            var model = Find(param);
            if (model != null)
            {
                model.count = (int)model.count + count;
            }
        }

        protected override void OnAddElement(StorageBuildingModel element)
        {
            m_cost.Change(element.building.building, (int)element.count);
        }

        protected override void OnRemoveElement(StorageBuildingModel element)
        {
            m_cost.Change(element.building.building, -(int)element.count);
        }

        private StorageBuildingModel Find(BuildingParameterDef param)
        {
            return elements.FirstOrDefault(x => x.building == param);
        }
    }
}
