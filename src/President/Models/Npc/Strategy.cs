/*
 * Base for NPC strategies: each subclass reports a weight, exposed as IHasRate.rate, and builds an
 * NpcAction in TakeImpl, which Take returns unchanged. Every helper reads the user and buildings
 * through NpcContext.current, so that context must be set before any call. Helpers gather
 * candidate buildings while skipping those marked protectFromNpc, derive candidate positions from
 * the free-area grid, filter them by road contact and test placement through Session.current.
 * Actions only wrap deferred server calls, so nothing changes until their functions are invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Defs;
using UnityEngine;

namespace President.Models.Npc
{
    [SuperClass(typeof(StrategyType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class Strategy : IHasRate
    {
        [SerializableField("weight")]
        XorFloat m_weight;

        /// <summary>
        /// Rate is recomputed from GetWeight on each read, not taken from the serialized weight
        /// field.
        /// </summary>
        float IHasRate.rate { get { return GetWeight(); } }

        // 狙いを実際に取る（時間になったときの）重み付け
        public abstract float GetWeight();

        // 狙いを実際に取るときの行動
        public abstract NpcAction TakeImpl();

        protected UserModel user { get { return context.user; } }
        protected Buildings buildings { get { return user.buildings; } }
        /// <summary>
        /// Ambient state: every derived property goes through this, so all helpers act for
        /// whichever user the current NpcContext holds.
        /// </summary>
        protected NpcContext context { get { return NpcContext.current; } }
        protected Logger logger { get { return context.logger; } }
        protected Session session { get { return Session.current; } }

        // 完成可能な施設をすべて返す
        protected IEnumerable<BuildingModel> GetBuildCompletableBuildings()
        {
            return buildings.incompleteBuildings.Unlocked(user).Where(x => x.isCompletable);
        }
        protected IEnumerable<BuildingModel> GetPromotableBuildings()
        {
            return ProtectFromNpc(buildings.promotingBuildings.Unlocked(user)).Where(x => x.isPromotionCompletable);
        }
        protected IEnumerable<BuildingModel> GetHappeningBuildings()
        {
            return ProtectFromNpc(buildings.happeningBuildings.Unlocked(user)).Where(x => x.happening.isCompletable);
        }
        protected IEnumerable<BuildingModel> GetCompletableBuildings()
        {
            return GetBuildCompletableBuildings()
                .Concat(GetPromotableBuildings())
                .Concat(GetHappeningBuildings());
        }

        // モデルを完成させる
        protected NpcAction CompleteAny(BuildingModel model)
        {
            // Checks run in a fixed order, so a building that is both completable and due for
            // promotion gets the build completion; when none match, Nothing comes back.
            if (model.isCompletable) return new NpcAction("complete building", () => FinishBuildingActionExtensions.Complete(user, model), 1.0f);
            if (model.toBePromoted) return new NpcAction("complete promotion", () => FinishPromotionBuildingActionExtensions.PromoteComplete(user, model), 1.0f);
            if (model.happening.isCompletable) return new NpcAction("complete happening", () => CompleteHappeningActionExtensions.CompleteHappening(user, model), 1.0f);
            return Nothing;
        }

        // 回収すべき施設をすべて返す
        protected IEnumerable<BuildingModel> GetCoinCollectableBuildings()
        {
            // A building counts as collectable once its CollectSavingRate reaches 100 or more.
            return ProtectFromNpc(buildings.coinBuildings.Unlocked(user)).Where(x => x.CollectSavingRate() >= 100);
        }
        protected IEnumerable<BuildingModel> GetProductCollectableBuildings()
        {
            return ProtectFromNpc(buildings.producingBuildings.Unlocked(user)).Where(x => x.CollectSavingRate() >= 100);
        }
        protected IEnumerable<BuildingModel> GetGenerateCollectableBuildings()
        {
            return ProtectFromNpc(buildings.generatingBuildings.Unlocked(user)).Where(x => x.CollectSavingRate() >= 100);
        }
        protected IEnumerable<BuildingModel> GetCollectableBuildings()
        {
            return GetCoinCollectableBuildings()
                .Concat(GetProductCollectableBuildings())
                .Concat(GetGenerateCollectableBuildings());
        }

        // モデルを回収する
        protected NpcAction CollectAny(BuildingModel model)
        {
            if (model.HasCoin()) return new NpcAction("collect coin", () => CollectActionExtensions.Collect(user, model), 1.0f);
            if (model.HasProductItem()) return new NpcAction("collect produce", () => FinishProductItemActionExtensions.ProduceComplete(user, model), 1.0f);
            // Generated items are collected using the second part of GetConclusiveItemCount as the
            // count, and the difference between TimeProvider.time and its first part.
            if (model.HasGenerateItem()) return new NpcAction("collect generate", () => CollectItemActionExtensions.CollectItem(user, model, model.GetGenerateItem().item.Reference, model.GetConclusiveItemCount().second, TimeProvider.time - model.GetConclusiveItemCount().first), 1.0f);
            return Nothing;
        }

        protected IEnumerable<BuildingModel> ProtectFromNpc(IEnumerable<BuildingModel> buildings)
        {
            return buildings.Where(x => !x.protectFromNpc);
        }

        // リソース(水か電気)のDemanderかSupplierの施設を取得
        protected IEnumerable<BuildingModel> GetResources()
        {
            // Demanders come first, electricity before water, then suppliers; a building held in
            // two of these lists is yielded twice.
            return GetResourceDemanders().Concat(GetResourceSuppliers());
        }

        // リソースのDemander施設を取得
        protected IEnumerable<BuildingModel> GetResourceDemanders()
        {
            var buildings = user.buildings;
            return ProtectFromNpc(buildings.electricityDemanders[user]).Concat(ProtectFromNpc(buildings.waterDemanders[user]));
        }

        // リソースのSupplier施設を取得
        protected IEnumerable<BuildingModel> GetResourceSuppliers()
        {
            var buildings = user.buildings;
            return ProtectFromNpc(buildings.electricitySuppliers[user]).Concat(ProtectFromNpc(buildings.waterSuppliers[user]));
        }


        // locsの中からランダムに、配置可能な座標を返す
        protected CTuple<Vector2, bool> ChoosePlacable(IHasBuildingDef building, IEnumerable<CTuple<Vector2, bool>> locs)
        {
            // Materializes the candidates so they can be shuffled, then returns the first placable
            // one, or null when none passes.
            var locsList = locs.ToList();
            locsList.Shuffle();

            return locsList.FirstOrDefault(x => IsPlacable(building, x));
        }

        // 施設を建てたときに道路に接するかどうか
        protected IEnumerable<CTuple<Vector2, bool>> ConnectedToRoad(IHasBuildingDef building, IEnumerable<CTuple<Vector2, bool>> locs)
        {
            // Filtering is lazy: IsConnectedToRoad runs when the result is enumerated, once per
            // enumeration.
            return locs.Where(x => buildings.IsConnectedToRoad(building.def, x, user));
        }

        // 施設を建てたときに道路に接しないかどうか
        protected IEnumerable<CTuple<Vector2, bool>> NotConnectedToRoad(IHasBuildingDef building, IEnumerable<CTuple<Vector2, bool>> locs)
        {
            return locs.Where(x => !buildings.IsConnectedToRoad(building.def, x, user));
        }

        // 本部に最も近い、配置可能な場所を返す
        protected CTuple<Vector2, bool> BesidesHead(IHasBuildingDef building, IEnumerable<CTuple<Vector2, bool>> src)
        {
            // Uses the user's first head; First throws if the user has none.
            var pos = buildings.heads[user].First().pos;
            var list = src.ToList();
            // Distances are truncated to whole numbers before comparing, so 2.1 and 2.9 tie at 2,
            // and List.Sort, which is not stable, leaves their order open.
            list.Sort((x, y) => ((int)(x.first - pos).magnitude) - ((int)(y.first - pos).magnitude));
            return list.FirstOrDefault(x => IsPlacable(building, x));
        }


        // IHasBuildingDefで指定した施設の配置候補座標を返す。
        // 禁止エリアなど一部不考慮
        public IEnumerable<CTuple<Vector2, bool>> GetPlacablePositions(IHasBuildingDef building, IBuildingModel source = null)
        {
            // An iterator: the whole scan reruns each time the result is enumerated, so
            // RandomPlotStrategy's fallback to BesidesHead scans the grid a second time.
            var areaIndexer = new CombinedFreeAreaIndexer(user);
            // The set keeps each free area once, since walking the grid cell by cell reaches the
            // same area many times.
            var entries = new HashSet<FreeAreaIndexer.Entry>();
            FreeAreaIndexer.Entry entry;
            for (var y = 0; y < areaIndexer.height; y++)
            {
                // Each row starts from the entry at column 0, then steps to the entry on the right
                // of the current one.
                areaIndexer.GetEntry(Vector2.up * y, out entry);
                for (var x = 0; x < areaIndexer.width; x++)
                {
                    if (entry.x != x && entry.y != y && entry.width > 0 && entry.height > 0)
                    {
                        if (!entries.Contains(entry))
                            entries.Add(entry);
                    }
                    areaIndexer.GetEntry(entry.right, out entry);
                }
            }

            foreach (var e in entries)
            {
                // Up to four corner candidates per area: top-left, shifted right by the spare
                // width, shifted down as well, then back to the left edge. Each is yielded only
                // inside user.area.range, always with a false flag.
                var vec = e.pos - building.def.siteOrigin;
                if (user.area.range.Contains(vec)) yield return new CTuple<Vector2, bool>(vec, false);
                // Example: an area 5 wide and a shape 2 wide shift x by 3; a shape wider than the
                // area gives 0, so that candidate repeats the one before.
                vec.x += Mathf.Max(0, e.width - building.def.shape.x);
                if (user.area.range.Contains(vec)) yield return new CTuple<Vector2, bool>(vec, false);
                vec.y += Mathf.Max(0, e.height - building.def.shape.y);
                if (user.area.range.Contains(vec)) yield return new CTuple<Vector2, bool>(vec, false);
                vec.x = e.pos.x - building.def.siteOrigin.x;
                if (user.area.range.Contains(vec)) yield return new CTuple<Vector2, bool>(vec, false);
            }
            yield break;
        }

        // 指定した位置に建てられるか
        protected bool IsPlacable(IHasBuildingDef building, CTuple<Vector2, bool> loc)
        {
            if (loc == null) return false;

            // A throwaway model built from the def's default parameters is passed to
            // Session.IsPlacable, together with the area the building would cover at loc.
            var temp = new TemporaryBuildingModel(building.def.defaultParam);

            return Session.current.IsPlacable(user, Core.BuildingGeometryExtensions.GetArea(building, loc.first, loc.second), new List<IBuildingModel> { temp }, null, null, true, false, false).succeeded;
        }



        public virtual NpcAction Take()
        {
            var act = TakeImpl();

            return act;
        }

        // label : リプレイ用ログ
        // actions : サーバ通信アクション
        public class NpcAction
        {
            public string label;
            public List<Func<PresidentAction>> actions;
            /// <summary>
            /// Weight of this action; Nothing uses 0, and the strategies here use 1.
            /// </summary>
            public float rate;

            public NpcAction() { }
            public NpcAction(string label, Func<PresidentAction> action, float rate)
            {
                this.label = label;
                // A single deferred call is wrapped in a one-element list, so callers treat both
                // constructors alike.
                actions = new List<Func<PresidentAction>> { action };
                this.rate = rate;
            }

            public NpcAction(string label, List<Func<PresidentAction>> actions, float rate)
            {
                this.label = label;
                this.actions = actions;
                this.rate = rate;
            }

            public override string ToString()
            {
                // Example: rate 1 and label "build" print as "(1)build".
                return "(" + rate + ")" + label;
            }
        }

        /// <summary>
        /// One shared instance whose only function yields null and whose rate is 0; the helpers and
        /// strategies here return it when they find nothing to do.
        /// </summary>
        public static NpcAction Nothing = new NpcAction("Nothing", () => null, 0.0f);
    }
}
