using President.Networking;

namespace President.Models.Apis
{
    /// <summary>
    /// Takes no parameters and returns the recommended users.
    /// </summary>
    [EntryPoint("/user-friends/recommend")]
    public class RecommendUserList : Api<UserMinListModel>
    {
    }
}
