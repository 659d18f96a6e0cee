/*
 * Singleton camera that GUIClip configures; it needs no setup itself.
 */
using UnityEngine;

public class GUIClipCamera : Singleton<GUIClipCamera> {
	protected override void Initialize(){
	}
}
