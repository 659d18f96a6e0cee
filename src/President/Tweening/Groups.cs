using UnityEngine;

namespace President.Tweening
{
	/// <summary>
	/// The occasions a Tweener is played on: by a plain PlayTween, or as its panel shows or hides.
	/// </summary>
	public enum Groups
	{
		Default,
		Show,
		Hide,
	}

	public static class PlayTweenExtensions
	{
		/// <summary>
		/// Plays, from the start, every Tweener of the group on the component's object and its children.
		/// </summary>
		public static void PlayTween(this Component component, Groups group = Groups.Default)
		{
			foreach (var tweener in component.GetComponentsInChildren<Tweener>())
			{
				if (tweener.group == group)
				{
					tweener.Play();
				}
			}
		}
	}
}
