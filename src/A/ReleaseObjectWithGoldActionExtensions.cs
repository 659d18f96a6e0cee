using A;
using President.Models;

namespace A
{
	internal static class ReleaseObjectWithGoldActionExtensions
	{
		public static ReleaseObjectWithGoldAction ReleaseWithGold(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new ReleaseObjectWithGoldAction(building));
		}

	}
}
