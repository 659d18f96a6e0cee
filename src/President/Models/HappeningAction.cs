/*
 * CancelHappening executes a CancelHappeningAction for a reserved happening. CompleteHappening
 * executes a CompleteHappeningAction for a building. Each returns the result of Execute.
 */
namespace President.Models
{
	internal static class CancelHappeningActionExtensions
	{
		public static CancelHappeningAction CancelHappening(this IHasUserExecutor user, HappeningReservedModel reserve)
		{
			var action = new CancelHappeningAction(reserve);
			return user.Execute(action);
		}
	}
	
	internal static class CompleteHappeningActionExtensions
	{
		public static CompleteHappeningAction CompleteHappening(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new CompleteHappeningAction(model);
			return user.Execute(action);
		}
	}
}
