/*
 * Storage tracking contract: move a building into storage, remove one or delete a count by
 * parameter, and promote a building using material buildings.
 */
namespace President.Models
{
    using President.Models.Defs;
    using System.Collections.Generic;

    public interface ITracker
    {
        void MoveToStorage(BuildingModel building);
        void RemoveFromStorage(BuildingParameterDef param, BuildingModel building);
        void DeleteFromStorage(BuildingParameterDef param, int count);
        void Promote(BuildingModel b1, IEnumerable<BuildingModel> materials);
    }
}
