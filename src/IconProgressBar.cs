/*
 * Moves Icon along x to the end of the bar's drawn width after each progress update.
 */
using UnityEngine;

public class IconProgressBar : ProgressBar
{
	public Transform Icon;

	public override void UpdateProgress ()
	{
		base.UpdateProgress ();
		tk2dSlicedSprite spr = Bar.gameObject.GetComponent<tk2dSlicedSprite> ();
		float x = spr.dimensions.x * spr.scale.x * Bar.localScale.x + 8.5f;
		Vector3 pos = new Vector3 (x, Icon.localPosition.y, Icon.localPosition.z);
		Icon.localPosition = pos;
	}
}
