/*
 * Draws top and bottom strips that sample the edges of the capture texture for a tilt-shift look.
 * Strip height follows the grid camera's pinch zoom rate between sizeRateMin and sizeRateMax. Each
 * material gets a direction of +1 or −1 and is tinted with MainColor every frame.
 */
using UnityEngine;

using President.Grid;

public class TiltShiftController : MonoBehaviour
{
		[SerializeField]
		private Camera dispCamera;
	
		[SerializeField]
		private GameObject topPlane;
	
		[SerializeField]
		private GameObject bottomPlane;
	
		[SerializeField]
		private ScreenEffectController parentController;
	
		public float sizeRateMin = 0.1f;
		public float sizeRateMax = 0.3f;
	
		private Color mainColor = Color.white;
		public Color MainColor {
				get {
						return mainColor;
				}
				set {
						mainColor = value;
				}
		}
	
		void Start ()
		{
				topPlane.renderer.material.mainTexture = parentController.CaptureTexture;
				bottomPlane.renderer.material.mainTexture = parentController.CaptureTexture;
		}

		void Update ()
		{
				float scale = dispCamera.orthographicSize;
				float aspect = dispCamera.aspect;
		
				// With defaults, zoom rate 0 gives 0.1, 0.5 gives 0.2 and 1 gives 0.3.
				float sizeRate = Mathf.Lerp (sizeRateMin, sizeRateMax, GridCamera.Instance.GetPinchZoomRate ());
		
				topPlane.transform.localScale = new Vector3 (aspect, sizeRate, 0.0f);
				bottomPlane.transform.localScale = new Vector3 (aspect, sizeRate, 0.0f);
		
				// Orthographic size 5 with sizeRate 0.2 places the top strip at y 4 and the bottom
				// at −4; z −0.1 puts them in front.
				topPlane.transform.localPosition = new Vector3 (0, scale - scale * sizeRate, -0.1f);
				bottomPlane.transform.localPosition = new Vector3 (0, -scale + scale * sizeRate, -0.1f);
		
				// The top strip samples the band starting at 1 − sizeRate, and the bottom strip
				// samples from 0.
				topPlane.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, (1 - sizeRate)));
				bottomPlane.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		
				topPlane.renderer.material.SetFloat ("_Direction", 1.0f);
				// Texture scale includes the camera rect, so only the part of the texture the grid
				// camera drew is sampled.
				topPlane.renderer.material.SetTextureScale ("_MainTex", new Vector2 (dispCamera.rect.width, dispCamera.rect.height * sizeRate));
		
				bottomPlane.renderer.material.SetFloat ("_Direction", -1.0f);
				bottomPlane.renderer.material.SetTextureScale ("_MainTex", new Vector2 (dispCamera.rect.width, dispCamera.rect.height * sizeRate));

				topPlane.renderer.material.color = mainColor;
				bottomPlane.renderer.material.color = mainColor;
		}
}
