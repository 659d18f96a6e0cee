using System.Collections.Generic;

namespace President.Views
{
	/// <summary>
	/// A part of a panel's animation: sampled at a time from its start, it lasts GetDuration and
	/// may hold children played alongside.
	/// </summary>
	public interface IAnimationComponent
	{
		float GetDuration();

		IEnumerable<IAnimationComponent> GetChildren();

		void Sample(float time);
	}
}
