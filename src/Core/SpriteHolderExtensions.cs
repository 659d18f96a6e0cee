/*
 * Adds an IsEmpty extension that treats only a null holder as empty.
 */
namespace Core
{
	internal static class SpriteHolderExtensions
	{
		public static bool IsEmpty(this President.SpritePacker.SlabbedSpriteHolder holder)
		{
			return (holder == null);
		}
	}
}
