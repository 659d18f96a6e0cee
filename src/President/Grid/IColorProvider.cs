/*
 * Contract that exposes a read-only ColorContainer through a lowercase color property.
 */
namespace President.Grid
{
    public interface IColorProvider
    {
        ColorContainer color { get; }
    }
}
