/*
 * Wraps a stored building and a count in a StorageBuildingSellAction and returns what
 * UserActionExecutions.Execute yields for the user.
 */
namespace President.Models
{
    internal static class StorageBuildingSellActionExtensions
    {
        public static StorageBuildingSellAction Sell(this IHasUserExecutor user, StorageBuildingModel model, int num)
        {
            var action = new StorageBuildingSellAction(model, num);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
