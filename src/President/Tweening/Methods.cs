/*
 * Maps each EaseType to an easing function that interpolates between start and end for a progress
 * value t, normally 0 to 1. EaseTypeExtensions.ToMethod uses reflection to find the Methods member
 * whose name equals the enum member's name, and wraps it as a TweeningContext.Method delegate, so
 * the two sets of names must stay identical. Most functions first turn end into the distance end
 * minus start, shape t, then add start back. None of them keeps state.
 */
using System;
using UnityEngine;

namespace President.Tweening
{
	/// <summary>
	/// The easings a tween can take, by the names iTween gives them.
	/// </summary>
	public enum EaseType
	{
		/// <summary>
		/// Every member name here must match a public static method in Methods, because ToMethod
		/// resolves them by name.
		/// </summary>
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
	}

	public static class EaseTypeExtensions
	{
		/// <summary>
		/// The method of Methods named as the ease.
		/// </summary>
		public static TweeningContext.Method ToMethod(this EaseType ease)
		{
			// GetMethod returns null for a name with no public method, and CreateDelegate then
			// throws. A method whose parameters or return type differ from TweeningContext.Method
			// also makes CreateDelegate throw.
			return (TweeningContext.Method)Delegate.CreateDelegate(typeof(TweeningContext.Method), typeof(Methods).GetMethod(ease.ToString()));
		}
	}

	/// <summary>
	/// Easing equations (Robert Penner's): each gives the value between start and end at rate t.
	/// </summary>
	public static class Methods
	{
		public static float linear(float start, float end, float t) { return Mathf.Lerp(start, end, t); }

		public static float spring(float start, float end, float t)
		{
			// Only spring clamps t; the other functions use t as given, so values past 0 or 1
			// extrapolate their curves.
			t = Mathf.Clamp01(t);
			// At t = 1 the sine term is scaled by 0 to the power 2.2 and the final factor is 1, so
			// the result lands exactly on end; at t = 0 the whole expression is 0, giving start.
			t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
			return start + (end - start) * t;
		}

		public static float easeInQuad(float start, float end, float t) { end -= start; return end * t * t + start; }
		public static float easeOutQuad(float start, float end, float t) { end -= start; return -end * t * (t - 2) + start; }
		public static float easeInOutQuad(float start, float end, float t)
		{
			// Doubling t splits the curve into halves: for t = 0.25, t becomes 0.5 and the first
			// branch gives 0.125 of the distance, while the mirrored second branch reaches end at
			// t = 1.
			t /= .5f; end -= start;
			if (t < 1) return end * 0.5f * t * t + start;
			t--;
			return -end * 0.5f * (t * (t - 2) - 1) + start;
		}

		public static float easeInCubic(float start, float end, float t) { end -= start; return end * t * t * t + start; }
		/// <summary>
		/// Shifting t down by one before cubing makes the curve start steep and flatten: t = 0
		/// gives end * 0 + start, and t = 1 gives end.
		/// </summary>
		public static float easeOutCubic(float start, float end, float t) { t--; end -= start; return end * (t * t * t + 1) + start; }
		public static float easeInOutCubic(float start, float end, float t)
		{
			t /= .5f; end -= start;
			if (t < 1) return end * 0.5f * t * t * t + start;
			t -= 2;
			return end * 0.5f * (t * t * t + 2) + start;
		}

		public static float easeInQuart(float start, float end, float t) { end -= start; return end * t * t * t * t + start; }
		public static float easeOutQuart(float start, float end, float t) { t--; end -= start; return -end * (t * t * t * t - 1) + start; }
		public static float easeInOutQuart(float start, float end, float t)
		{
			t /= .5f; end -= start;
			if (t < 1) return end * 0.5f * t * t * t * t + start;
			t -= 2;
			return -end * 0.5f * (t * t * t * t - 2) + start;
		}

		public static float easeInQuint(float start, float end, float t) { end -= start; return end * t * t * t * t * t + start; }
		public static float easeOutQuint(float start, float end, float t) { t--; end -= start; return end * (t * t * t * t * t + 1) + start; }
		public static float easeInOutQuint(float start, float end, float t)
		{
			t /= .5f; end -= start;
			if (t < 1) return end * 0.5f * t * t * t * t * t + start;
			t -= 2;
			return end * 0.5f * (t * t * t * t * t + 2) + start;
		}

		public static float easeInSine(float start, float end, float t) { end -= start; return -end * Mathf.Cos(t * (Mathf.PI * 0.5f)) + end + start; }
		public static float easeOutSine(float start, float end, float t) { end -= start; return end * Mathf.Sin(t * (Mathf.PI * 0.5f)) + start; }
		public static float easeInOutSine(float start, float end, float t) { end -= start; return -end * 0.5f * (Mathf.Cos(Mathf.PI * t) - 1) + start; }

		/// <summary>
		/// Exponential curves miss their endpoints slightly: with start 0 and end 1, easeInExpo at
		/// t = 0 gives 2^-10, about 0.00098, and easeOutExpo at t = 1 gives about 0.999.
		/// </summary>
		public static float easeInExpo(float start, float end, float t) { end -= start; return end * Mathf.Pow(2, 10 * (t - 1)) + start; }
		public static float easeOutExpo(float start, float end, float t) { end -= start; return end * (-Mathf.Pow(2, -10 * t) + 1) + start; }
		public static float easeInOutExpo(float start, float end, float t)
		{
			t /= .5f; end -= start;
			if (t < 1) return end * 0.5f * Mathf.Pow(2, 10 * (t - 1)) + start;
			t--;
			return end * 0.5f * (-Mathf.Pow(2, -10 * t) + 2) + start;
		}

		/// <summary>
		/// Sqrt needs 1 - t * t to be non-negative, so t outside -1 to 1 yields NaN.
		/// </summary>
		public static float easeInCirc(float start, float end, float t) { end -= start; return -end * (Mathf.Sqrt(1 - t * t) - 1) + start; }
		public static float easeOutCirc(float start, float end, float t) { t--; end -= start; return end * Mathf.Sqrt(1 - t * t) + start; }
		public static float easeInOutCirc(float start, float end, float t)
		{
			t /= .5f; end -= start;
			if (t < 1) return -end * 0.5f * (Mathf.Sqrt(1 - t * t) - 1) + start;
			t -= 2;
			return end * 0.5f * (Mathf.Sqrt(1 - t * t) + 1) + start;
		}

		public static float easeInBounce(float start, float end, float t)
		{
			end -= start;
			// Runs the out-bounce backwards in time and flips it: with start 0 and t = 0 this is
			// end - easeOutBounce(0, end, 1) = end - end = 0.
			return end - easeOutBounce(0, end, 1f - t) + start;
		}

		public static float easeOutBounce(float start, float end, float t)
		{
			end -= start;
			// Four parabolic arcs cover successive slices of t. Each later arc dips less far below
			// end (to 0.75, 0.9375 and 0.984375 of the distance), which makes the rebounds shrink,
			// and the last arc reaches end at t = 1.
			if (t < (1 / 2.75f)) return end * (7.5625f * t * t) + start;
			if (t < (2 / 2.75f)) { t -= (1.5f / 2.75f); return end * (7.5625f * t * t + .75f) + start; }
			if (t < (2.5 / 2.75)) { t -= (2.25f / 2.75f); return end * (7.5625f * t * t + .9375f) + start; }
			t -= (2.625f / 2.75f);
			return end * (7.5625f * t * t + .984375f) + start;
		}

		public static float easeInOutBounce(float start, float end, float t)
		{
			end -= start;
			// Both halves work on the distance from 0 and are scaled by 0.5. The second half adds
			// end * 0.5, so it covers the upper half of the range.
			if (t < 0.5f) return easeInBounce(0, end, t * 2) * 0.5f + start;
			return easeOutBounce(0, end, t * 2 - 1) * 0.5f + end * 0.5f + start;
		}

		public static float easeInBack(float start, float end, float t)
		{
			end -= start;
			const float s = 1.70158f;
			return end * t * t * ((s + 1) * t - s) + start;
		}

		public static float easeOutBack(float start, float end, float t)
		{
			const float s = 1.70158f;
			end -= start;
			// Overshoots end before settling: at t = 0.9, t becomes -0.1 and the result is about
			// 1.014 of the distance.
			t = t - 1;
			return end * (t * t * ((s + 1) * t + s) + 1) + start;
		}

		public static float easeInOutBack(float start, float end, float t)
		{
			// Widens s by 1.525 and, like the other in-out curves, doubles t to choose a half.
			float s = 1.70158f * 1.525f;
			end -= start;
			t /= .5f;
			if (t < 1) return end * 0.5f * (t * t * ((s + 1) * t - s)) + start;
			t -= 2;
			return end * 0.5f * (t * t * ((s + 1) * t + s) + 2) + start;
		}

		public static float easeInElastic(float start, float end, float t)
		{
			end -= start;
			// Returning exact endpoints outside the open range means t below 0 or above 1 never
			// extrapolates the oscillation.
			if (t <= 0) return start;
			if (t >= 1) return start + end;
			const float p = 0.3f;
			const float s = p / 4;
			t -= 1;
			return -(end * Mathf.Pow(2, 10 * t) * Mathf.Sin((t - s) * (2 * Mathf.PI) / p)) + start;
		}

		public static float easeOutElastic(float start, float end, float t)
		{
			end -= start;
			if (t <= 0) return start;
			if (t >= 1) return start + end;
			const float p = 0.3f;
			const float s = p / 4;
			return end * Mathf.Pow(2, -10 * t) * Mathf.Sin((t - s) * (2 * Mathf.PI) / p) + end + start;
		}

		public static float easeInOutElastic(float start, float end, float t)
		{
			// Splits the range at its midpoint: the first half of t runs easeInElastic from start
			// to the midpoint, and the second runs easeOutElastic from there to end, each with t
			// rescaled to 0 to 1.
			return t < 0.5f
				? easeInElastic(start, start + (end - start) * 0.5f, t * 2)
				: easeOutElastic(start + (end - start) * 0.5f, end, t * 2 - 1);
		}
	}
}
