/*
 * Returns the largest duration found on an animation or any of its descendants, checked
 * recursively.
 */
namespace President.Views
{
	static class IAnimationComponentExtensions
	{
		public static float GetTotalDuration(this IAnimationComponent anim)
		{
			var total = anim.GetDuration();

			foreach (var a in anim.GetChildren())
			{
				var d = a.GetTotalDuration();
				if (total < d)
				{
					total = d;
				}
			}

			return total;
		}
	}
}
