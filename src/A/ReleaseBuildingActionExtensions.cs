using A;
using President.Models;

namespace A
{
	internal static class ReleaseBuildingActionExtensions
	{
		public static ReleaseBuildingAction Belong(this IHasUserExecutor user, int releaseId)
		{
			return user.Execute(new ReleaseBuildingAction(releaseId));
		}
	}
}
