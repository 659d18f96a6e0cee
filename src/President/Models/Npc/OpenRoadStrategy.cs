/*
 * Picks a road-connected building that is neither a head nor a resource building, or else the
 * resource demander with the most road links. It moves that building for free to the placable spot
 * nearest the head where it no longer touches a road. The weight drops to 0 once the user's road
 * counters report 8 or more opened blocks in total.
 */
using System.Linq;
using President.Grid;
using President.Models.Defs;
using UnityEngine;

namespace President.Models.Npc
{
    // 道路を開拓する戦略
    // 道路に接している施設を一つ選んで、
    // 道路に接しない場所のうち本部に近い場所へ動かす。
    // 使用中の道路マス数が8未満なら最大
    public class OpenRoadStrategy : Strategy
    {
        public override float GetWeight()
        {
            return buildings.roadsCounter[user].Select(x => x.blocksOpened).Sum() >= 8 ? 0 : 1;
        }

        public override NpcAction TakeImpl()
        {
            // 道路に接している、本部以外の施設のうちからランダムに選ぶ
            var source = UnityUtils
                .Choose(ProtectFromNpc(user.buildings.nonResourceBuildings[user]).Where(x => !x.def.type.isHead).Where(x => x.isConnectedToRoad))
                ?? GetResourceDemanders().MaxOrDefault(x => x.roadsConnected);

            if (source == null) return Nothing;

            // 道路に接しない箇所のうち、本部に最も近い箇所を選ぶ
            var locs = GetPlacablePositions(source, source);
            var loc = BesidesHead(source, NotConnectedToRoad(source, locs));
            if (loc == null) return Nothing;


            return new NpcAction("open road", () => BuildingUpdateActionExtensions.Modify(user, source, loc.first, loc.second, PriceModel.Empty), 1.0f);
        }
    }
}
