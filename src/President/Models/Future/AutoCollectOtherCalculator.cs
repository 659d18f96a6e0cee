/*
 * Lets a building with an auto-collect ability harvest coin or item buildings inside its effect
 * area. GetNextEvent yields a PairBuilding of collector and target. Take either collects directly
 * when offline or, when online, locks the target and emits a shot-collect event.
 */
using UnityEngine;
using System.Linq;
using Core;
using President.Models.Defs;

namespace President.Models.Future
{
    public class AutoCollectOtherCalculator : Takable<AutoCollectOtherCalculator.PairBuilding>
    {
        public static readonly System.TimeSpan COOL_TIME = System.TimeSpan.FromSeconds(3f);

        private UserModel m_user;

        public AutoCollectOtherCalculator(UserModel user)
        {
            m_user = user;
        }

        /// <summary>
        /// The earliest moment an available building holding an auto-collect ability can collect
        /// from a coin or item building inside its effect area: when that building's harvest is
        /// ready, but not sooner than COOL_TIME after its last collection, and only while the
        /// ability runs. Locked buildings are waiting for a collection already started.
        /// </summary>
        protected override Event GetNextEvent()
        {
            var buildings = m_user.buildings;
            // Starts at Never so the first qualifying target replaces it. A later target replaces
            // it only when strictly earlier, so ties keep the first one found.
            Event next = Never;
            foreach (var abilityBuilding in buildings)
            {
                if (!abilityBuilding.available) continue;
                var ability = abilityBuilding.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault();
                if (ability == null) continue;

                foreach (var pos in BuildingGeometryExtensions.GetEffectArea(abilityBuilding))
                {
                    var target = buildings.collisionMap.Get(pos);
                    if (target == null || target == abilityBuilding) continue;
                    if (!target.available || LockExtensions.IsLocked(target)) continue;
                    if (!target.IsCoinSupplier() && !target.isGenerateItem) continue;

                    var at = target.collectableTime;
                    // Example: collectable at t=1s but last collected at t=0s moves the time to
                    // t=3s. An ability starting at t=5s pushes it to t=5s, and if that is after
                    // completedAt the target is dropped.
                    if (at < target.collectedAt + COOL_TIME) at = target.collectedAt + COOL_TIME;
                    if (at < ability.startedAt) at = ability.startedAt;
                    if (at > ability.completedAt) continue;
                    if (at < next.at) next = new Event(at, new PairBuilding(abilityBuilding, target));
                }
            }
            return next;
        }

        protected override void Take(PairBuilding pair)
        {
            if (isOffline)
            {
                var last = pair.abilityModel.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().First();
                // Offline collection runs up to the current authorized time, capped at the
                // ability's completion, so no harvest is counted after the ability ended.
                var time = TimeProvider.authorizedProvider.GetTime() > last.completedAt ? last.completedAt : TimeProvider.authorizedProvider.GetTime();
                if (pair.collectModel.IsCoinSupplier())
                {
                    OfflineCollectExtensions.CollectOffline(m_user, pair.collectModel, time - pair.collectModel.collectedAt);
                }
                else
                {
                    var item = pair.collectModel.GetGenerateItems().First();
                    var generateItemCount = pair.collectModel.GetConclusiveItemCount();
                    var numOfCollectableGenerateItemOffline = pair.collectModel.GetNumOfCollectableGenerateItemOffline(time - pair.collectModel.collectedAt, m_user);
                    // Item buildings collect as many units as fit in the elapsed span. collectedAt
                    // advances by the item's time scaled by collected over generated count, e.g. 2
                    // of 4 items with a 60s time gives collectedAt + 30s.
                    CollectItemExtensions.CollectItemOffline(m_user, pair.collectModel, item.item.Reference, numOfCollectableGenerateItemOffline, pair.collectModel.collectedAt + item.time.Mul((float)numOfCollectableGenerateItemOffline / pair.collectModel.GetGenerateItemCount()));
                }
            }
            else
            {
                // Locking the target makes GetNextEvent skip it until it is unlocked, so it is not
                // picked again meanwhile.
                LockExtensions.Lock(pair.collectModel);
                pair.collectModel.Emit(BuildingModel.EventType.SHOT_COLLECT);
            }
        }

        /// <summary>
        /// Carries the collecting building and the building it collects from as the event context.
        /// </summary>
        public class PairBuilding
        {
            public PairBuilding(BuildingModel ability, BuildingModel collect)
            {
                abilityModel = ability;
                collectModel = collect;
            }

            public BuildingModel abilityModel { get; private set; }
            public BuildingModel collectModel { get; private set; }
        }
    }
}
