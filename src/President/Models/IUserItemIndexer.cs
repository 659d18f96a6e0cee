/*
 * Indexer contract for adding and removing ItemModel entries and for disposal.
 */
namespace President.Models
{
    public interface IUserItemIndexer
    {
        void Add(ItemModel item);
        void Remove(ItemModel item);
        void Dispose();
    }
}
