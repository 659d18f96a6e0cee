/*
 * When enabled, this fades the object's alpha to Alpha over Time seconds, after Delay seconds. A
 * tk2d sprite has its alpha driven through valueupdate, and any other object uses iTween's fade.
 */
using UnityEngine;

public class Fade :MonoBehaviour {
	public float Delay=0;
	public float Alpha=1;
	public float Time=2;

	void OnEnable(){
		tk2dBaseSprite spr=GetComponent<tk2dBaseSprite>();
		
		if(spr!=null){
			iTween.ValueTo(gameObject,iTween.Hash("from",spr.color.a,"to",Alpha,"onupdate","valueupdate","time",Time,"delay",this.Delay));
		}else{
			iTween.FadeTo(gameObject,iTween.Hash("alpha",Alpha,"time",Time,"delay",this.Delay));
		}
	}

	/// <summary>
	/// iTween calls this on each update with the current alpha. Color is a struct, so it is copied,
	/// changed and assigned back.
	/// </summary>
	void valueupdate(float value){
		Color col;
		col=GetComponent<tk2dBaseSprite>().color;
		col.a=value;
		GetComponent<tk2dBaseSprite>().color=col;
	}
}
