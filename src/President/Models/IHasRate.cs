/*
 * Contract that exposes a read-only float through a rate property.
 */
namespace President.Models
{
    public interface IHasRate
    {
        float rate { get; }
    }
}
