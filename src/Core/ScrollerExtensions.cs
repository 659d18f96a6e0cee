/*
 * Wraps the Scroller add calls so the scroll position read before adding is written back
 * afterwards, and returns whatever the add call returned; the binders use these when appending
 * list elements.
 */
using UnityEngine;

namespace Core
{
	// ListBinderの不具合に対する一時的な対応魔法
	static class ScrollerExtensions
	{
		public static GameObject AddObjectWithoutResetPosition(this Scroller scroller, GameObject obj, float size, Vector3 offset)
		{
			Vector3 curPos = scroller.ScrollPosition;
			GameObject ret = scroller.AddObject(obj, size, offset);
			// Restores the position captured before the add, so the add cannot leave the view at a
			// different scroll offset.
			scroller.ScrollPosition = curPos;
			return ret;
		}
		
		public static GameObject AddClonedObjectWithoutResetPosition(this Scroller scroller, GameObject obj, float size, Vector3 offset)
		{
			Vector3 curPos = scroller.ScrollPosition;
			GameObject ret = scroller.AddClonedObject(obj, size, offset);
			scroller.ScrollPosition = curPos;
			return ret;
		}
	}
}
