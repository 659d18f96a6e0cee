/*
 * Wraps an area ability in a merchant-coin collection action and runs it through
 * UserActionExecutions.Execute for the given user, returning that call's result.
 */
namespace President.Models
{
	/// <summary>
	/// 商会がある時に往来拡大スキルから発生するマナーモードにする
	/// </summary>
	internal static class CollectMerchantCoinActionExtensions
	{
		public static CollectMerchantCoinAction CollectMerchantCoin (
			this IHasUserExecutor user,
			AreaAbilityModel ability)
		{
			var action = new CollectMerchantCoinAction (ability);
			
			return UserActionExecutions.Execute<CollectMerchantCoinAction> (user, action);
		}
	}
}
