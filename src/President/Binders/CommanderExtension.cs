/*
 * Adds a Commander subclass to a GameObject, or to the object of a component, and returns the new
 * instance.
 */
using UnityEngine;

namespace President.Binders
{
	internal static class CommanderExtension
	{
		public static T Command<T>(this Component c) where T : Commander
		{
			return c.gameObject.AddComponent<T>();
		}

		public static T Command<T>(this GameObject go) where T : Commander
		{
			return go.AddComponent<T>();
		}
	}
}
