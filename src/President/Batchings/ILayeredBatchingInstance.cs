/*
 * Contract for batching instances that report the LayerKey they belong to.
 */
namespace President.Batchings
{
    public interface ILayeredBatchingInstance
    {
        LayerKey GetLayerKey();
    }
}
