/*
 * Setter contract that assigns a hash string through SetHash.
 */
namespace President.Models
{
    public interface IHashSettable
    {
        void SetHash(string hash);
    }
}
