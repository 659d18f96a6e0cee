/*
 * Creates a merchant-contract action for one building and runs it through
 * UserActionExecutions.Execute, returning that call's typed result to the caller.
 */
namespace President.Models
{
	/// <summary>
	/// 来客追加
	/// </summary>
	internal static class ContractMerchantActionExtensions
	{
		
		public static ContractMerchantAction ContractMerchant (this IHasUserExecutor user,
		                                                          BuildingModel building)
		{
			return UserActionExecutions.Execute<ContractMerchantAction> (
				user,
				new ContractMerchantAction (building));
		}
		
	}
}
