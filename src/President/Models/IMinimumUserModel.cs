/*
 * Smallest user view: an integer id and a name string, both read-only.
 */
namespace President.Models
{
    public interface IMinimumUserModel
    {
        int id { get; }
        string name { get; }
    }
}
