/*
 * Contract that exposes a read-only float through a lowercase value property.
 */
namespace President
{
    public interface IProgressable
    {
        float value { get; }
    }
}
