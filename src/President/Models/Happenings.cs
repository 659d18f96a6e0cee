/*
 * Happening collection that sorts elements into building happenings keyed by building hash and all
 * others keyed by user happening id, plus a third dictionary holding every element by user
 * happening id. The add and remove hooks keep these dictionaries in step with the base list and
 * raise OnMonsterEvent for each non-building entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace President.Models
{
    public class Happenings : CollectionManager<HappeningModel>
    {

        public enum MonsterEventType
        {
            CREATE,
            DELETE
        }

        public class MonsterEvent
        {
            public MonsterEventType type;
            public MoveHappeningModel model;

            public MonsterEvent(MonsterEventType sType, MoveHappeningModel sModel)
            {
                type = sType;
                model = sModel;
            }
        }

        private Dictionary<string, BuildingHappeningModel> m_buildingHappenings = new Dictionary<string, BuildingHappeningModel>();
        private Dictionary<int, MoveHappeningModel> m_moveHappenings = new Dictionary<int, MoveHappeningModel>();
        private Dictionary<int, HappeningModel> m_userIdHappenings = new Dictionary<int, HappeningModel>();

        // 新球イベント
        public Action<MonsterEvent> OnMonsterEvent = x => { };

        public Dictionary<string, BuildingHappeningModel> buildingHappenings
        {
            get
            {
                return m_buildingHappenings;
            }
        }

        public Dictionary<int, MoveHappeningModel> moveHappenings
        {
            get
            {
                return m_moveHappenings;
            }
        }

        public Dictionary<int, HappeningModel> userIdHappenings
        {
            get
            {
                return m_userIdHappenings;
            }
        }

        protected override void OnAddElement(HappeningModel element)
        {
            if (element is BuildingHappeningModel)
            {
                var hModel = (BuildingHappeningModel)element;
                // Dictionary.Add throws when the key is already present, and by then the base
                // class has already listed and indexed the element.
                m_buildingHappenings.Add(hModel.buildingHash, hModel);
            }
            else
            {
                // Any element that is not a building happening goes here; the as cast gives null
                // for other types, and that null is what gets stored and sent with CREATE.
                m_moveHappenings.Add(element.userHappeningId, element as MoveHappeningModel);
                OnMonsterEvent(new MonsterEvent(MonsterEventType.CREATE, element as MoveHappeningModel));
            }

            m_userIdHappenings.Add(element.userHappeningId, element);
        }

        protected override void OnRemoveElement(HappeningModel element)
        {
            if (element is BuildingHappeningModel)
            {
                m_buildingHappenings.Remove(((BuildingHappeningModel)element).buildingHash);
            }
            else
            {
                // Mirrors the add hook: the DELETE event is raised after the move entry is
                // dropped, and element must carry the same user happening id it was added with.
                m_moveHappenings.Remove(element.userHappeningId);
                OnMonsterEvent(new MonsterEvent(MonsterEventType.DELETE, element as MoveHappeningModel));
            }

            m_userIdHappenings.Remove(element.userHappeningId);
        }

        /// <summary>
        /// Returns null when the building has no happening.
        /// </summary>
        public BuildingHappeningModel GetByBuildingModel(BuildingModel building)
        {
            BuildingHappeningModel res;

            m_buildingHappenings.TryGetValue(building.hash, out res);

            return res;
        }
    }
}
