/*
 * Version contract: read the integer version, update it, or restore it.
 */
namespace President.Models
{
    public interface IHasVersion
    {
        int version { get; }

        void UpdateVersion();
        void RestoreVersion();
    }
}
