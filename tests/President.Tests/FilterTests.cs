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
			filter.SetFilter(FilterLevel.LEVEL_1).SetFilter(FilterLevel.LEVEL_2).SetFilter(FilterLevel.LEVEL_1);
			Assert.Equal(FilterLevel.LEVEL_2, filter.isLevel);
			Assert.False(filter.PermissionLevel(FilterLevel.LEVEL_1));
			Assert.Equal(2, changes);
			filter.RemoveFilter(FilterLevel.LEVEL_2);
			Assert.True(filter.PermissionLevel(FilterLevel.LEVEL_1));
			Assert.Equal(3, changes);
			Assert.Throws<System.InvalidOperationException>(() => filter.RemoveFilter(FilterLevel.LEVEL_2));
		}
	}
}
