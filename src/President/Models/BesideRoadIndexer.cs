/*
 * Meets the IUserBuildingIndexer contract with no behaviour: every member is empty, so buildings
 * passed to Add or Remove are ignored.
 */
using President.Models.Defs;
using Core;

namespace President.Models
{
    public class BesideRoadIndexer : IUserBuildingIndexer
    {
        public BesideRoadIndexer() { }

        public void Dispose() { }

        public void Add(BuildingModel building) { }

        public void Remove(BuildingModel building) { }
    }
}
