/*
 * Picks a resource building that is off the road network, or else the water or electricity
 * demander with the fewest road links. It then moves that building for free to a random placable
 * spot where it would touch a road.
 */
using System.Linq;
using President.Grid;
using President.Models.Defs;
using UnityEngine;

namespace President.Models.Npc
{
    // 供給されていない施設を供給を受けられる場所にNPC側から移動させる戦略
    // 移動可能な施設の中から一つランダムに選ぶ、
    // 道路につながったまま移動できる場所を一つ探し、移動する
    public class MoveUnsuppliedBuildingStrategy : Strategy
    {
        // 未接続施設数が一以上なら最大
        public override float GetWeight()
        {
            return GetResources().Any(x => !x.isConnectedToRoad) ? 1.0f : 0.1f;
        }

        public override NpcAction TakeImpl()
        {
            // まずは戻せる施設を、無ければリソースを要求する施設を、どちらも無ければnull
            var source = UnityUtils
                .Choose(GetResources().Where(x => !x.isConnectedToRoad))
                ?? GetResourceDemanders().MinOrDefault(x => x.roadsConnected); // 接続している道路の少ない施設を優先

            if (source == null) return Nothing;

            // 近隣に置いた場合に道路がつながる場所を探す
            var locs = GetPlacablePositions(source, source);

            var loc = ChoosePlacable(source, ConnectedToRoad(source.def, locs));
            if (loc == null) return Nothing;


            // The move runs only when the action's function is invoked; loc.first is the target
            // position and loc.second the flag from the candidate tuple.
            return new NpcAction("move unsupplied", () => BuildingUpdateActionExtensions.Modify(user, source, loc.first, loc.second, PriceModel.Empty), 1.0f);
        }
    }
}
