/*
 * A button whose click plays the attached Animation's default clip and does not record
 * LastClickButton.
 */
using UnityEngine;

namespace Controls
{
	[RequireComponent(typeof(Animation))]
	public class ButtonPlayAnimation : ButtonBase
	{
		public override void OnClick(GameObject sender)
		{
			base.GetComponent<Animation>().Play();
		}
	}
}
