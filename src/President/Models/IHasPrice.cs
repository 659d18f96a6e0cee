/*
 * Contract that exposes a read-only PriceModel through a price property.
 */
namespace President.Models
{
    public interface IHasPrice
    {
        PriceModel price { get; }
    }
}
