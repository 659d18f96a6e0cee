/*
 * Wraps a building in a meteorite-defense action and executes it for the user through
 * UserActionExecutions.Execute, returning the typed result of that call.
 */
namespace President.Models
{
	/// <summary>
	/// 隕石の落下を軽減するアクション
	/// </summary>
	internal static class DefenseMeteoriteActionExtensions
	{
		/// <summary>
		/// 隕石を守る
		/// </summary>
		public static DefenseMeteoriteAction DefenceMeteorite (this IHasUserExecutor user,
		                                                         BuildingModel building)
		{
			return UserActionExecutions.Execute<DefenseMeteoriteAction> (
				user,
				new DefenseMeteoriteAction (building));
		}
	}
}
