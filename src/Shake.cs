/*
 * On start, this shakes the object's position by X and Y after Delay seconds.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
	public float Delay=0;
	public float X=20;
	public float Y=20;
	void Start () {
		iTween.ShakePosition(gameObject,iTween.Hash("x",X,"y",Y,"delay",this.Delay));
		
	}
}
