/*
 * Maps a float through ScaleCurve to a uniform scale; for example, a curve value of 1.2 gives
 * (1.2, 1.2, 1.2).
 */
using UnityEngine;

public class ButtonStyleAnimation : MonoBehaviour
{
	[SerializeField]
	private AnimationCurve ScaleCurve;

	private void SetScale(float value)
	{
		float d = this.ScaleCurve.Evaluate(value);
		base.gameObject.transform.localScale = Vector3.one * d;
	}
}
