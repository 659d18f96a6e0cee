/*
 * Contract that exposes an integer rank which callers can both read and set.
 */
namespace President.Models
{
    public interface IHasRank
    {
        int rank { get; set; }
    }
}
