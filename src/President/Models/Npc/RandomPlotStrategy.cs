/*
 * Chooses a random buyable store building and starts building it for free, first at a random
 * placable spot touching a road. Failing that, it uses the placable spot nearest the head. The
 * weight is all-or-nothing: 1 only once roads exist and at least 4 road blocks are opened.
 */
using System.Linq;
using President.Grid;
using President.Models.Defs;
using UnityEngine;

namespace President.Models.Npc
{
    // ランダムに新しい施設を建てる戦略
    public class RandomPlotStrategy : Strategy
    {
        // 道路数が0超 && 使用中の道路マス数が4以上なら最大
        public override float GetWeight()
        {
            float weight = 1.0f;

            weight *= (buildings.roadsCounter[user].Count <= 0 ? 0 : 1);
            // Example: two roads with 1 and 2 opened blocks sum to 3, so the weight becomes 0.
            weight *= (buildings.roadsCounter[user].Select(x => x.blocksOpened).Sum() < 4 ? 0 : 1);

            return weight;
        }

        public override NpcAction TakeImpl()
        {
            var storeBuilding = UnityUtils.Choose(Def<StoreBuildingDef>.GetAll().Buyables(context.user));
            if (storeBuilding == null) return Nothing;

            var building = storeBuilding.building;
            var locs = GetPlacablePositions(building);


            // 道路と接して建てられる場所を探す
            var loc = ChoosePlacable(building, ConnectedToRoad(building, locs));

            // 道路の無い区画など、道路に接して建てられない場合は本部の近くに置いてみる
            if (loc == null) loc = BesidesHead(building, locs);
            if (loc == null) return Nothing;


            return new NpcAction("build", () => UserActionExecutions.Execute<StartBuildingAction>(user, new StartBuildingAction(PriceModel.Empty, storeBuilding, (int)loc.first.x, (int)loc.first.y, loc.second, false)), 1.0f);
        }
    }
}
