/*
 * Contract that exposes a read-only integer teamId through this interface.
 */
namespace President.Models
{
    public interface IHasTeamId
    {
        int teamId { get; }
    }
}
