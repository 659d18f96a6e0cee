/*
 * LState wraps the object in a new manager on each call. GetCurrentLState returns null when the
 * held state is not a LightWeightState<T>.
 */
namespace President
{
	internal static class LightWeightStateExtensions
	{
		public static LightWeightStateManager<T> LState<T>(this T manager) where T : IHasStateHolder
		{
			return new LightWeightStateManager<T>(manager);
		}

		public static LightWeightState<T> GetCurrentLState<T>(this T manager) where T : IHasStateHolder
		{
			return manager.GetStateHolder().state as LightWeightState<T>;
		}
	}
}
