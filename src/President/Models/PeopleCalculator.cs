/*
 * Maintains the supporter relation between buildings: a completed building supports every building
 * found on its effect area. On Add, a building first drops its old supporters. It then supports
 * the buildings in its effect area and takes as supporters the completed buildings whose effect
 * reaches its own cells. Remove clears its supporters and withdraws it from the buildings it
 * supported.
 */
using System;
using System.Collections.Generic;
using Core;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class PeopleCalculator : IUserBuildingIndexer {
        private Buildings m_buildings;
        private HashSet<BuildingModel> m_used = new HashSet<BuildingModel>();

        public PeopleCalculator(Buildings buildings) {
            m_buildings = buildings;
        }

        public void Dispose() {
            m_buildings = null;
        }

        void ApplyPeople(BuildingModel receiver, BuildingModel sender, int dir) {
            // A positive dir adds the support; zero or negative removes it.
            if (dir > 0)
                receiver.SupportedBy(sender);
            else
                receiver.UnsupportedBy(sender);
        }

        public void Add(BuildingModel building) {
            building.ClearSupporters();
            SendPeople(building, x => ApplyPeople(x, building, 1));
            ReceivePeople(building, x => ApplyPeople(building, x, 1));
        }

        public void Remove(BuildingModel building) {
            building.ClearSupporters();
            SendPeople(building, x => ApplyPeople(x, building, -1));
        }

        private void SendPeople(BuildingModel building, Action<BuildingModel> action) {
            // An unfinished building sends nothing, on Add and on Remove alike.
            if (building.completed == false)
                return;
            foreach (var pos in building.GetEffectArea()) {
                // A target covering several cells of the effect area is passed once per cell.
                var target = m_buildings.collisionMap.Get(pos);
                if (target == null)
                    continue;
                action(target);
            }
        }

        private void ReceivePeople(BuildingModel building, Action<BuildingModel> action) {
            // m_used is scratch shared by every call and cleared here, so a supporter reached from
            // several cells is applied once.
            m_used.Clear();
            foreach (var pos in building.GetAreaPositions()) {
                var list = m_buildings.effectMap.Get(pos);
                for (int i = 0; i < list.Count; i++) {
                    var supporter = list[i];
                    if (supporter.completed == false) {
                        continue;
                    }
                    if (m_used.Add(supporter)) { 
                        action(supporter);
                    }
                }
            }
        }
    }
}
