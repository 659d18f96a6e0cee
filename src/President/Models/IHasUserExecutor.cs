/*
 * Contract that gives an Executor over UserModel and a proxy UserModel.
 */
namespace President.Models
{
    public interface IHasUserExecutor
    {
        Executor<UserModel> executor { get; }

        UserModel GetProxyUser();
    }
}
