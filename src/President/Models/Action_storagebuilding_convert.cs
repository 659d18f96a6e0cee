using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;
using President.Models.Defs.Internals;

namespace President.Models
{
    [PresidentAction(ActionType.StorageBuilding_convert)]
    [MultiPlayAction(false)]
    public class StorageBuildingConvertAction : PresidentAction
    {
        /// <summary>
        /// The id, level and count are all serialized, so the server can rebuild the same
        /// conversion from JSON.
        /// </summary>
        [SerializableField("buildingId")]
        private int m_buildingId;

        [SerializableField("level")]
        private int m_buildingLevel;

        [SerializableField("count")]
        private int m_convertCount;

        /// <summary>
        /// May be absent from the JSON, so it can be null; every use guards against that.
        /// </summary>
        [SerializableField("toPresentBox")]
        [Optional]
        private List<Reward> m_toPresentBox;

        // for Server (from json)
        public StorageBuildingConvertAction()
        {
        }

        public StorageBuildingConvertAction(StorageBuildingModel model, int num, List<Reward> toPresentReward)
        {
            // Only the id and level are kept, and def looks the parameter up again from them when
            // needed.
            m_buildingId = model.building.building.id;
            m_buildingLevel = model.building.level;
            m_toPresentBox = toPresentReward;
            m_convertCount = num;
        }

        /// <summary>
        /// Resolves the building by id, then the parameter entry for the stored level, on every
        /// access.
        /// </summary>
        private BuildingParameterDef def
        {
            get
            {
                return BuildingParameterDef.Get(Def<BuildingDef>.Get(m_buildingId), m_buildingLevel);
            }
        }

        public override bool PrepareImpl(UserModel user)
        {
            // Users this action may not manage are skipped, but the action still reports success.
            if (!IsManageable(user))
            {
                return true;
            }

            user.storageBuildings.Remove(def, m_convertCount);

            AddItems(user);

            // Each tracker drops the same count from storage inside ManipulateDeck.
            this.ManipulateDeck(() =>
            {
                foreach (var tracker in currentSession.trackers)
                {
                    tracker.DeleteFromStorage(def, m_convertCount);
                }
            });

            currentSession.SetDirty();

            return true;
        }

        public override bool ExecuteImpl(UserModel context)
        {

            return true;
        }

        /// <summary>
        /// Undoes PrepareImpl on failure; on success it only records the sale and the notice
        /// change.
        /// </summary>
        public override bool FinishImpl(UserModel user)
        {
            if (!IsManageable(user))
            {
                return true;
            }

            if (this.failed)
            {
                // Puts the converted copies back into storage before the rewards are taken back.
                user.storageBuildings.Add(def, m_convertCount, false, true);

                RemoveItems(user);

                currentSession.SetDirty();
            }
            else
            {
                user.session.events.StorageBuildingSell(def.building);

                // Notice rises by one per present-box entry, or by 0 when there is no list.
                user.notice += m_toPresentBox != null ? m_toPresentBox.Count : 0;

                user.SetDirty();
            }
            return true;
        }

        /// <summary>
        /// Each convert item is tested as a coin, item, battle point or building reward in that
        /// order, and its amount is multiplied by the conversion count. For example, a CoinReward
        /// of 50 with a count of 3 adds 150 coin. An entry matching none of the tests has no
        /// effect.
        /// </summary>
        void AddItems(UserModel user)
        {
            var convertItems = ((IBuildingParameter)def).convertItems;
            foreach (var convertItem in convertItems)
            {
                var coinReward = convertItem as CoinReward;
                if (coinReward != null)
                {
                    user.coin += coinReward.GetAmount(user) * m_convertCount;
                    continue;
                }
                    
                var itemReward = convertItem as ItemReward;
                // In multiplayer, metal-bar item rewards are skipped.
                if (itemReward != null && (!Session.current.isMulti || !convertItem.IsMetalBar()))
                {
                    // The product is cast to uint, so it must not be negative.
                    user.items.Add(itemReward.item, (uint)(itemReward.GetAmount(user) * m_convertCount));
                    continue;
                }
                    
                var battlePointReward = convertItem as BattlePointReward;
                // Battle points are only credited outside multiplayer.
                if (battlePointReward != null && !Session.current.isMulti)
                {

                    user.battlePoint += battlePointReward.GetAmount(user) * m_convertCount;
                    continue;
                }
                    
                var buildingReward = convertItem as BuildingReward;
                if(buildingReward != null )
                {
                    user.storageBuildings.Add(buildingReward.building, buildingReward.GetAmount(user) * m_convertCount, true, true);
                    continue;
                }
            }

            // Present-box rewards are not multiplied by the count. Item rewards are paid out of
            // the user's items and building rewards are removed from storage. A null list is
            // treated as empty.
            foreach (var toPresentBoxReward in m_toPresentBox ?? Enumerable.Empty<Reward>())
            {
                var itemReward = toPresentBoxReward as ItemReward;
                if (itemReward != null && (!Session.current.isMulti || !toPresentBoxReward.IsMetalBar()))
                {
                    user.items.Pay(new List<ItemModel> { new ItemModel(itemReward.item, itemReward.GetAmount(user)) });
                    continue;
                }
                    
                var buildingReward = toPresentBoxReward as BuildingReward;
                if(buildingReward != null )
                {
                    user.storageBuildings.Remove(buildingReward.building, buildingReward.GetAmount(user));
                    continue;
                }
            }

            currentSession.SetDirty();
        }

        /// <summary>
        /// Reverses AddItems, and is called only from FinishImpl on failure. Every condition
        /// matches AddItems, so the same entries are undone.
        /// </summary>
        void RemoveItems(UserModel user)
        {
            var convertItems = ((IBuildingParameter)def).convertItems;
            foreach (var convertItem in convertItems)
            {
                var coinReward = convertItem as CoinReward;
                if (coinReward != null)
                {
                    user.coin -= coinReward.GetAmount(user) * m_convertCount;
                    continue;
                }
                    
                var itemReward = convertItem as ItemReward;
                if (itemReward != null && (!Session.current.isMulti || !convertItem.IsMetalBar()))
                {
                    // Takes back amount times count, the same quantity AddItems added.
                    user.items.Pay(new List<ItemModel> { new ItemModel(itemReward.item, itemReward.GetAmount(user) * m_convertCount) });
                    continue;
                }
                    
                var battlePointReward = convertItem as BattlePointReward;
                if (battlePointReward != null && !Session.current.isMulti)
                {

                    user.battlePoint -= battlePointReward.GetAmount(user) * m_convertCount;
                    continue;
                }
                    
                var buildingReward = convertItem as BuildingReward;
                if(buildingReward != null )
                {
                    user.storageBuildings.Remove(buildingReward.building, buildingReward.GetAmount(user) * m_convertCount);
                    continue;
                }
            }

            // Gives back the present-box items and buildings that AddItems took, again without the
            // count multiplier.
            foreach (var toPresentBoxReward in m_toPresentBox ?? Enumerable.Empty<Reward>())
            {
                var itemReward = toPresentBoxReward as ItemReward;
                if (itemReward != null && (!Session.current.isMulti || !toPresentBoxReward.IsMetalBar()))
                {
                    user.items.Add(itemReward.item, (uint)itemReward.GetAmount(user));
                    continue;
                }
                    
                var buildingReward = toPresentBoxReward as BuildingReward;
                if(buildingReward != null )
                {
                    user.storageBuildings.Add(buildingReward.building, buildingReward.GetAmount(user), true, true);
                    continue;
                }
            }

            currentSession.SetDirty();
        }

    }
}

namespace Core
{
    internal static class StorageBuildingConvertExtensions
    {
        public static StorageBuildingConvertAction Convert(this IHasUserExecutor user, StorageBuildingModel model, int num, List<Reward> toPresentReward)
        {
            var action = new StorageBuildingConvertAction(model, num, toPresentReward);
            return user.Execute(action);
        }
    }
}
