/*
 * Scores collecting at 1 when any collectable building exists, and otherwise at 0. When taken, it
 * collects from one chosen building, or does nothing if none is chosen.
 */
using President.Models.Defs;
using System.Linq;
using UnityEngine;

namespace President.Models.Npc {
    public class CollectStrategy : Strategy {

        public CollectStrategy() {
            // nop
        }

        public override float GetWeight() {
            return GetCollectableBuildings().Any() ? 1 : 0;
        }

        public override NpcAction TakeImpl() {
            var building = GetCollectableBuildings().Choose();
            if (building != null) {
                return CollectAny(building);
            }
            return Nothing;
        }
    }
}
