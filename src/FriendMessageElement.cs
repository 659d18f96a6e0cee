/*
 * Scroll element sized by the first active window sprite, or zero when no window is active.
 */
using UnityEngine;

public class FriendMessageElement : Scroller.ScrollObject {

	[SerializeField]	private	tk2dSlicedSprite[]	windows;
	[SerializeField]	private	float []				windowSizeMargin;
	[SerializeField]	private	float[]				minSize;

	public override void ScrollStart (){}
	public override void ScrollFinish (){}
	public override void Scrolling (){}

	public override float GetSize(){
		for( int index = 0 ; index < windows.Length ; index ++){
			var window = windows[index];
			if (window.gameObject.activeInHierarchy){
				// Arrays are matched by index. Height 80 with margin 10 and minimum 120 gives 120.
				return Mathf.Max( window.dimensions.y + windowSizeMargin[index] , minSize[index] );
			}
		}
		return 0.0f;
	}
}
