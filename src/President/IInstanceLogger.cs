/*
 * Contract that exposes a read-only Logger instance through a logger property.
 */
namespace President
{
    public interface IInstanceLogger
    {
        Logger logger { get; }
    }
}
