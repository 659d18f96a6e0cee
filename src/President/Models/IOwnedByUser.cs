/*
 * Contract that exposes the owning user as a Users.Ref, read-only.
 */
namespace President.Models
{
    public interface IOwnedByUser
    {
        Users.Ref user { get; }
    }
}
