/*
 * Links buildings without a happening of their own to the strongest nearby happening that covers
 * them. Buildings with a happening are kept in a PositionMultiMap under their largest possible
 * happening area. When one of them is added or removed, Touch recalculates the buildings at each
 * cell of its current happening area and emits an event on those whose link changed. The added or
 * removed building then recalculates its own link.
 */
using System.Linq;
using UnityEngine;
using Core;
using President.Models.Defs;
using System.Collections.Generic;

namespace President.Models {
    public class HappeningEffectIndexer : IUserBuildingIndexer {
        private PositionMultiMap<BuildingModel> m_effectMap = new PositionMultiMap<BuildingModel>(x => x.GetMaxHappeningArea());
        private Buildings m_buildings;

        public HappeningEffectIndexer(Buildings buildings) {
            m_buildings = buildings;
        }

        public void Dispose() {
            m_effectMap = null;
        }

        public void Add(BuildingModel model) {
            if (model.hasHappening) {
                // Marking before Touch lets the recalculations find this building; on Remove,
                // unmarking first makes them drop it.
                m_effectMap.Mark(model);
                foreach (var bldg in Touch(model)) {
                    bldg.Emit(BuildingModel.EventType.NONE);
                }
            }
            RecalculateIndirectHappening(model);
        }

        public void Remove(BuildingModel model) {
            if (model.hasHappening) {
                m_effectMap.Unmark(model);
                foreach (var bldg in Touch(model)) {
                    bldg.Emit(BuildingModel.EventType.NONE);
                }
            }
            RecalculateIndirectHappening(model);
        }

        private bool RecalculateIndirectHappening(BuildingModel model) {
            BuildingModel best = null;
            // A building with its own happening gets no indirect link, so best stays null and any
            // old link is cleared.
            if (!model.hasHappening) {
                foreach (BuildingModel bldg in m_effectMap.GetByArea(model.GetAreaPositions())) {
                    if (bldg == model)
                        continue;
                    // Overlap with the largest area is not enough: the current happening area must
                    // contain the whole of the model's area.
                    if (bldg.GetHappeningArea().Contains(model.GetArea()) == false)
                        continue;
                    if (HappeningDef.GetTakableHappening(model.def).Any(x => x.type == bldg.happening.type) == false)
                        continue;
                    if (model.IsRescuableHappening(bldg.happening.type))
                        continue;
                    // The greatest happening by CompareTo wins; on a tie the one met first stays.
                    if (best == null || best.happening.CompareTo(bldg.happening) < 0)
                        best = bldg;
                }
            }
            // Returns true only when the link changed, which Touch uses to pick the buildings to
            // notify.
            if (model.indirectHappeningBuilding == best)
                return false;
            model.indirectHappeningBuilding = best;
            return true;
        }

        public HashSet<BuildingModel> Touch(BuildingModel model) {
            var list = new HashSet<BuildingModel>();
            var targeted = new HashSet<BuildingModel>();

            var buildings = m_buildings;
            foreach (var pos in model.GetHappeningArea()) {
                BuildingModel target = buildings.GetAt(pos);
                if (target == model || target == null)
                    continue;
                // A building spanning several cells is recalculated once.
                if (targeted.Add(target) == false) continue;
                if (RecalculateIndirectHappening(target) == false) continue;
                list.Add(target);
            }
            return list;
        }
    }
}
