using A;
using President.Models;

namespace A
{
	internal static class ReleaseObjectActionExtensions
	{
		public static ReleaseObjectAction Release(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new ReleaseObjectAction(building));
		}
	}
}
