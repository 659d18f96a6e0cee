/*
 * Sets up the shared GUIClipCamera to render a clipped region. It moves this hierarchy to the
 * GUIClip layer, sets the viewport to Rect, sizes the view and can centre the camera on this
 * object. It returns early when no GUIClipCamera exists.
 */
using UnityEngine;

public class GUIClip : MonoBehaviour {

	public Rect Rect;

	void Start(){
		Reset();
	}

	public void Reset( bool updatePos = true , bool sizeNotChange = true ){
		if( Singleton<GUIClipCamera>.Current == null ){
			return;
		}
		SetLayerRecursively( gameObject , LayerMask.NameToLayer("GUIClip") );
		
		Singleton<GUIClipCamera>.Current.camera.rect = Rect;
		float screenHeight = 480;
		// Orthographic size is half of a fixed 480 height times the viewport height fraction, e.g.
		// Rect.height 0.5 gives 240 * 0.5 = 120.
		float scale = (float)screenHeight / 2f;
		Singleton<GUIClipCamera>.Current.camera.orthographicSize = scale * Rect.height;
		if(!updatePos){
			return;
		}
		SetCameraPos( transform.localPosition );
	}
	
	public void SetLayerRecursively( GameObject go, int layerNumber ){
		// Inactive children are included.
		foreach(Transform trans in go.GetComponentsInChildren<Transform>(true)){
			trans.gameObject.layer = LayerMask.NameToLayer("GUIClip");
		}
	}

	public void SetCameraPos( Vector3 pos ){
		// The camera keeps its own depth and takes only x and y.
		pos.z = ((Component)Singleton<GUIClipCamera>.Current.camera).transform.localPosition.z;
		((Component)Singleton<GUIClipCamera>.Current.camera).transform.localPosition = pos;
	}
}
