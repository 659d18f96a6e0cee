/*
 * Rank up panel that, from Awake, fades the blink sprite to transparent over one second and back
 * again, looping endlessly.
 */
using UnityEngine;
using President.Views;
using President;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelRankUp : Panel
{
    [SerializeField]
    private tk2dSprite blink;

    protected void Awake()
    {
		iTween.ColorTo (blink.gameObject, iTween.Hash (
			"color", new Color(1,1,1,0),
			"time", 1.0f,
			"easetype", iTween.EaseType.easeInOutQuad,
			"looptype", iTween.LoopType.pingPong
			));
    }
}
