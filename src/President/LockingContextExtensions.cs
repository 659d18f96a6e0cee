/*
 * Unlocks every context in the sequence, in enumeration order.
 */
using System.Collections.Generic;

namespace President
{
	internal static class LockingContextExtensions
	{
		public static void Unlock(this IEnumerable<LockingContext> contexts)
		{
			foreach (var context in contexts) {
				context.Unlock();
			}
		}
	}
}
