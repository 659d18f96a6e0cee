/*
 * Contract that exposes an integer compatibleVersion, read-only through this interface.
 */
namespace President.Models
{
    public interface IHasCompatibleVersion
    {
        int compatibleVersion { get; }
    }
}
