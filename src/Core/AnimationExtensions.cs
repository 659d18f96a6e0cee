/*
 * Computes an animation tree's total length as the largest GetDuration value found on the node or
 * on any of its descendants, searched recursively.
 */
using UnityEngine;
using President.App;
using President.Views;

namespace Core {
	static class AnimationExtensions {
		public static float GetTotalDuration(this President.Views.IAnimationComponent anim) {
			float time = anim.GetDuration();
			foreach(var x in anim.GetChildren()) {
				var child = GetTotalDuration(x);
				if(time < child) time = child;
			}
			return time;
		}
	}
}
