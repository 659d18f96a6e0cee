/*
 * Builds an opposition action against a buyout using the acting user's chosen building, and
 * executes it with that same user passed both to the action and to the executor.
 */
namespace President.Models
{
	
	/// <summary>
	/// 拮抗サポートアクション
	/// </summary>
	internal static class OpposedBuyoutActionExtensions
	{
		/// <summary>
		/// 立ち退きに対して拮抗をする
		/// </summary>
		/// <param name='user'>アクターになるユーザー　無料ボーナスを使うなら無料を許可した側から呼び出すこと</param>
		/// <param name='buyout'>立ち退きモデル</param>
		/// <param name='building'>アクターが拮抗時に使用する建物</param>
		public static OpposedBuyoutAction BuyoutOpposed (this UserModel user,
		                                          BuyoutBuildingModel buyout,
		                                          BuildingModel building)
		{
			var action = new OpposedBuyoutAction (buyout, building, user);
			return UserActionExecutions.Execute<OpposedBuyoutAction> (user, action);
		}
	}
}
