/*
 * Indexer contract for adding and removing BuildingModel entries and for disposal.
 */
namespace President.Models
{
    public interface IUserBuildingIndexer
    {
        void Add(BuildingModel model);
        void Remove(BuildingModel model);
        void Dispose();
    }
}
