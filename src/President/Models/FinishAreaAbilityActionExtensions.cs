
/*
 * Executes a FinishAreaAbilityAction for the ability and returns the result of Execute.
 */
namespace President.Models
{
	internal static class FinishAreaAbilityActionExtensions
	{
		public static FinishAreaAbilityAction AreaAbilityFinish(this UserModel user, AreaAbilityModel ability)
		{
			return user.Execute(new FinishAreaAbilityAction(ability));
		}
	}
}
