/*
 * Adds a HuntSync extension that builds a HuntSyncAction from a hunt and its owner and executes
 * it.
 */
namespace Core
{
    using President.Models;

    internal static class HuntSyncExtensions
    {
        public static HuntSyncAction HuntSync(this IHasUserExecutor user, HuntingModel hunt, UserModel owner)
        {
            return UserActionExecutions.Execute<HuntSyncAction>(user, new HuntSyncAction(hunt, owner));
        }
    }
}
