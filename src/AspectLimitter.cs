/*
 * Letterboxes the camera so the picture keeps the base aspect ratio. Each frame it compares the
 * screen aspect with the last one it handled. When the aspect changes, it sets a full-width
 * viewport centred vertically on the tk2d camera, or on the plain camera if there is no tk2d
 * camera.
 */
using UnityEngine;
using System.Collections;

public class AspectLimitter : MonoBehaviour
{
	[SerializeField] float baseWidth = 640;
	[SerializeField] float baseHeight = 480;
	
	tk2dCamera tk2d;

	void Awake()
	{
		tk2d = GetComponent<tk2dCamera>();
	}

	void Update()
	{
		LimitAspect();
	}
	
	IEnumerator RegularlyCheck(float time)
	{
		while(true)
		{
			yield return new WaitForSeconds(time);
			LimitAspect();
		}
	}
	
	
	public float GetBaseAspect()
	{
		return baseWidth/baseHeight;
	}
	
	float checkedDispAspect;
	void LimitAspect()
	{
		float aspect = GetBaseAspect();

		float disp = Screen.width/(float)Screen.height;
		// checkedDispAspect starts at 0, so the first Update always applies a rect.
		if(Mathf.Approximately(checkedDispAspect, disp) == false)
		{
			// A screen narrower than the base gets bars above and below, and a wider one keeps
			// full height. Example: base 640/480 ≈ 1.333 on a square screen gives disp 1, height
			// 0.75 and y offset 0.125.
			float height = Mathf.Min(1, disp/aspect);
			var width = 1;

			if(tk2d != null)
			{
				tk2d.CameraSettings.rect = new Rect((1-width)*0.5f, (1-height)*0.5f, width, height);
				tk2d.ScreenCamera.rect = tk2d.CameraSettings.rect;
				tk2d.forceResolutionInEditor = false;
			}
			else if(camera != null)
			{
				camera.rect = new Rect((1-width)*0.5f, (1-height)*0.5f, width, height);
			}
			checkedDispAspect = disp;
		}
	}
}
