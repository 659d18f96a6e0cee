/*
 * Contract that exposes a read-only integer id for a user.
 */
namespace President.Models
{
    public interface IHasUserId
    {
        int id { get; }
    }
}
