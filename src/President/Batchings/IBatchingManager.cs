/*
 * Contract for adding, removing and replacing a BatchingInstance in a batching collection.
 */
namespace President.Batchings
{
    public interface IBatchingManager
    {
        void Add(BatchingInstance instance);

        void Remove(BatchingInstance instance);

        void Replace(BatchingInstance instance);
    }
}
