/*
 * Builds a road bought with coins. The constructor picks the first store entry that is a road with
 * a coin price. GetWeight returns 1 only if such a road exists, the user can pay for it and the
 * buyable count is above zero. TakeImpl places it, preferring a spot connected to existing road.
 */
using President.Models.Defs;
using UnityEngine;
using System.Linq;

namespace President.Models.Npc {
    public class ConnectRoadStrategy : Strategy {
        StoreBuildingDef m_coinRoad;

        public ConnectRoadStrategy() {
            // Resolved once, when the strategy is constructed. If no coin-priced road exists, the
            // field stays null and GetWeight returns 0.
            m_coinRoad = Def<StoreBuildingDef>.GetAll()
                        .Where(x => x.building.IsRoad())
                        .Where(x => x.GetRawPrice().isCoinPrice)
                        .FirstOrDefault();
        }

        public override float GetWeight() {
            if (m_coinRoad == null) {
                return 0;
            }

            // Both affordability and the buyable count must pass. Either failing gives a weight of
            // 0.
            var money = user.IsPayable(m_coinRoad.GetPrice(user));
            if (money) {
                if (user.GetBuyableNum(m_coinRoad.building, session) > 0) {
                    return 1;
                }
            }
            return 0;
        }

        public override NpcAction TakeImpl() {
            var building = m_coinRoad.building;

            var lots = GetPlacablePositions(building);
            //まず繋がる奴から
            var loc = ChoosePlacable(
                building,
                ConnectedToRoad(building, lots));
            if (loc == null) {
                loc = BesidesHead(building, lots);
            }
            if (loc != null) {
                // Building is deferred. The lambda captures loc and runs StartBuildingAction when
                // the NpcAction executes, with an empty price, the position truncated to int, and
                // loc.second.
                return new NpcAction("connect road", () => {
                    return user.Execute(new StartBuildingAction(PriceModel.Empty, m_coinRoad,
                                            (int)loc.first.x, (int)loc.first.y, loc.second, false));
                }, 1f);
            }
            return Nothing;
        }
    }
}
