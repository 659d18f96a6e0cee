/*
 * Relationship view that extends the minimum user with follow and follower flags, a region and an
 * areaId.
 */
namespace President.Models
{
    public interface IUserRelationshipModel : IMinimumUserModel
    {
        bool follow { get; }
        bool follower { get; }
        string region { get; }
        int areaId { get; }
    }
}
