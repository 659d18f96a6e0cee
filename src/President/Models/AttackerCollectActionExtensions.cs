/*
 * Executes an AttackerCollectCoinAction for the attacker, the building and the damage given, and
 * returns the result of Execute.
 */
namespace President.Models
{
	internal static class AttackerCollectActionExtensions
	{
		public static AttackerCollectCoinAction AttackerCollectCoin(this IHasUserExecutor user, AttackerModel attacker, BuildingModel model, int damage)
		{
			var action = new AttackerCollectCoinAction(attacker, model, damage);
			return user.Execute(action);
		}
	}
}
