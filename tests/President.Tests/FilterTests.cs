using Xunit;

namespace President.Tests
{
	// The input filter that panels and states raise while they run: the strictest level wins,
	// and the handler hears only real changes.
	public class FilterTests
	{
		[Fact]
		public void StrictestLevelWinsAndChangesAreHeard()
		{
			int changes = 0;
			var filter = new Filter(() => changes++);
			filter.SetFilter(FilterLevel.LOW).SetFilter(FilterLevel.NORMAL).SetFilter(FilterLevel.LOW);
			Assert.Equal(FilterLevel.NORMAL, filter.isLevel);
			Assert.False(filter.PermissionLevel(FilterLevel.LOW));
			Assert.Equal(2, changes);
			filter.RemoveFilter(FilterLevel.NORMAL);
			Assert.True(filter.PermissionLevel(FilterLevel.LOW));
			Assert.Equal(3, changes);
			Assert.Throws<System.InvalidOperationException>(() => filter.RemoveFilter(FilterLevel.NORMAL));
		}
	}
}
