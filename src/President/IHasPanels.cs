/*
 * Contract that exposes a read-only Panels model through a panels property.
 */
namespace President
{
    using President.Models;

    public interface IHasPanels
    {
        Panels panels { get; }
    }
}
