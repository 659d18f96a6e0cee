/*
 * Provides a Mark hook whose calls compile away unless ENABLE_MARK_BASED_PROFILE is defined.
 */
using System.Diagnostics;

namespace President
{
    public static class Profiling
    {
		[Conditional("ENABLE_MARK_BASED_PROFILE")]
		public static void Mark(string label)
		{
		}
    }
}
