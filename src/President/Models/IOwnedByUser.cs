namespace President.Models
{
    using President.Models.Users;

    public interface IOwnedByUser
    {
        Ref user { get; }
    }
}
