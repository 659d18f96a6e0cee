/*
 * Lookup contract that returns an untyped object for a given hash string.
 */
namespace President.Models
{
    public interface IGetObjectByHash
    {
        object GetObjectByHash(string hash);
    }
}
