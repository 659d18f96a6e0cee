/*
 * Starts a buyout either through a branch building or directly from the user. Buyout passes the
 * target, branch, buyout flag, coin and time to its action; BuyoutByUser passes the target and the
 * user instead of a branch. Both execute the action through UserActionExecutions.Execute and
 * return the typed result.
 */
namespace President.Models
{
	using System;
	
	/// <summary>
	/// 立ち退き開始アクション
	/// </summary>
	internal static class StartBuyoutActionExtensions
	{
		/// <summary>
		/// 対象築物に立ち退きを開始する
		/// </summary>
		/// <param name="user">立ち退きを開始するユーザー</param>
		/// <param name="target">対象建物</param>
		/// <param name="coin">使用するお金</param>
		/// <param name="needTime">使用する時間</param>
		public static StartBuyoutAction Buyout (this IHasUserExecutor user,
		                                        BuildingModel target,
		                                        BuildingModel branch,
		                                        bool isBuyout,
		                                        int coin,
		                                        TimeSpan needTime)
		{
			var action = new StartBuyoutAction (target, branch, isBuyout, coin, needTime);
			
			return UserActionExecutions.Execute<StartBuyoutAction> (user, action);
		}
		
		/// <summary>
		/// 立ち退きを開始する(無料ユーザーから)
		/// </summary>
		public static StartBuyoutByUserAction BuyoutByUser (this UserModel user,
		                                                    BuildingModel target,
		                                                    bool isBuyout,
		                                                    int coin,
		                                                    TimeSpan needTime)
		{
			// The user goes in as the second argument, the slot the branch takes in Buyout.
			var action = new StartBuyoutByUserAction (target, user, isBuyout, coin, needTime);
			return UserActionExecutions.Execute<StartBuyoutByUserAction> (user, action);
		}
		
	}
}
