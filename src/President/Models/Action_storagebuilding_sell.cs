/*
 * Sells a number of stored copies of a building level for coin. PrepareImpl removes the copies and
 * credits GetCoin times the count. ExecuteImpl updates every session tracker. FinishImpl either
 * reverses the sale on failure or raises the sell event and trims the first-time skill-boost
 * entries.
 */
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    [PresidentAction(ActionType.StorageBuilding_sell)]
    [MultiPlayAction(false)]
    public class StorageBuildingSellAction : PresidentAction
    {
        [SerializableField("buildingId")]
        private int m_buildingId;

        [SerializableField("level")]
        private int m_buildingLevel;
        
        [SerializableField("count")]
        private int m_sellCount;

        // for Server (from json)
        public StorageBuildingSellAction()
        {
        }

        public StorageBuildingSellAction(StorageBuildingModel model, int num)
        {
            m_buildingId = model.building.building.id;
            m_buildingLevel = model.building.level;
            m_sellCount = num;
        }

        /// <summary>
        /// For example, GetCoin of 200 and a count of 2 adds 400 coin. Users this action may not
        /// manage are skipped.
        /// </summary>
        public override bool PrepareImpl(UserModel user)
        {
            if (!IsManageable(user))
            {
                return true;
            }

            BuildingParameterDef param = BuildingParameterDef.Get(Def<BuildingDef>.Get(m_buildingId), m_buildingLevel);

            user.storageBuildings.Remove(param, m_sellCount);
            user.coin += param.GetCoin() * m_sellCount;

            currentSession.SetDirty();

            return true;
        }

        /// <summary>
        /// Runs without the manageability check, so trackers are updated whoever executes the
        /// action.
        /// </summary>
        public override bool ExecuteImpl(UserModel context)
        {
            var building = Def<BuildingDef>.Get(m_buildingId);
            var param = BuildingParameterDef.Get(building, m_buildingLevel);

            this.ManipulateDeck(() =>
            {
                foreach (var tracker in currentSession.trackers)
                {
                    tracker.DeleteFromStorage(param, m_sellCount);
                }
            });

            return true;
        }

        public override bool FinishImpl(UserModel user)
        {
            // Users this action may not manage are skipped, but the action still reports success.
            if (!IsManageable(user))
            {
                return true;
            }

            var building = Def<BuildingDef>.Get(m_buildingId);
            var param = BuildingParameterDef.Get(building, m_buildingLevel);

            if (this.failed)
            {
                // On failure the sold copies go back to storage and the coins paid for them
                // are taken back.
                user.storageBuildings.Add(param, m_sellCount, false, true);
                user.coin -= param.GetCoin() * m_sellCount;
                currentSession.SetDirty();
            }
            else
            {
                user.session.events.StorageBuildingSell(building);

                // firstTimeSkillBoostedBuilding
                for (var skillBoostedNum = user.firstTimeSkillBoostBuildingParams.Count(p => p == param.id);
                    user.storageBuildings.Count(param) < skillBoostedNum;
                    --skillBoostedNum)
                {
                    // The loop starts from the number of entries equal to param.id and removes one
                    // each pass while that number exceeds the copies still in storage. For
                    // example, 3 entries and 1 remaining copy removes 2 entries.
                    user.firstTimeSkillBoostBuildingParams.Remove(param.id);
                }
            }

            return true;
        }
    }
}

namespace Core
{
    internal static class StorageBuildingSellExtensions
    {
        public static StorageBuildingSellAction Sell(this IHasUserExecutor user, StorageBuildingModel model, int num)
        {
            var action = new StorageBuildingSellAction(model, num);
            return user.Execute(action);
        }
    }
}
