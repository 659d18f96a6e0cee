
/*
 * Executes a MeteoriteAction for the area ability and returns the result of Execute.
 */
namespace President.Models
{
	internal static class MeteoriteActionExtensions
	{
		public static MeteoriteAction AreaMeteorite(this UserModel user, AreaAbilityModel ability)
		{
			return user.Execute(new MeteoriteAction(ability));
		}
	}
}
