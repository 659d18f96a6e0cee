/*
 * Read-only hash string contract; setting the hash goes through the separate IHashSettable.
 */
namespace President.Models
{
    public interface IHasHash
    {
        string hash { get; }
    }
}
