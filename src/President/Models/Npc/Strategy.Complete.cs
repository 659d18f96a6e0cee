/*
 * Scores completing at 4 when any completable building exists, which is four times the 1 that the
 * collect and road strategies return. When taken, it completes one chosen building, or does
 * nothing.
 */
using President.Models.Defs;
using President.Models;
using System.Linq;
using UnityEngine;

namespace President.Models.Npc {
    public class CompleteStrategy : Strategy {

        public CompleteStrategy() {
            // nop
        }

        public override float GetWeight() {
            return GetCompletableBuildings().Any() ? 4 : 0;
        }

        public override NpcAction TakeImpl() {
            var building = GetCompletableBuildings().Choose();
            if (building != null) {
                return CompleteAny(building);
            }
            return Nothing;
        }
    }
}
