/*
 * Presents a feature lock as availability: a controller converts implicitly to true when it is not
 * locked.
 */
namespace President.Models
{
	public class FeatureController : Locker
	{
		public FeatureController()
		{
		}
		
		public bool isAvailable
		{
			get
			{
				return !isLocked;
			}
		}
		
		public static implicit operator bool(FeatureController controller)
		{
			return controller.isAvailable;
		}
	}
}
