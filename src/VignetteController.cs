/*
 * Places four tinted planes at the display's corners, scaled with the aspect. The tint's alpha
 * grows from 0.1 to baseColor's alpha as the grid camera's pinch zoom rate rises. edgePlanes must
 * hold at least four entries.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Grid;

public class VignetteController : MonoBehaviour
{
		[SerializeField]
		private Camera dispCamera;
	
		[SerializeField]
		private ScreenEffectController parentController;
	
		[SerializeField]
		private List<GameObject> edgePlanes = new List<GameObject> ();
	
		public Vector2 sizeRate = new Vector2 (0.5f, 0.5f);
		public Color baseColor = new Color (0, 17 / 255f, 80 / 255f, 60 / 255f);

		void Update ()
		{
				float aspect = dispCamera.aspect;

				// With the default baseColor alpha of 60/255 (about 0.235), zoom rate 0 gives 0.1.
				float alpha = Mathf.Lerp (0.1f, baseColor.a, GridCamera.Instance.GetPinchZoomRate ());

				float halfWidth = dispCamera.orthographicSize * aspect;
				float halfHeight = dispCamera.orthographicSize;
		
				// Width scales with aspect: 0.5 × 1.78 = 0.89, halved to about 0.44 below.
				float addRateX = sizeRate.x * aspect;
		
				var tf = edgePlanes [0].transform;
				tf.localScale = new Vector3 (addRateX * 0.5f, sizeRate.y * 0.5f, 1.0f);
				tf.localPosition = new Vector3 (-halfWidth * 0.5f, halfHeight * 0.5f, -0.2f);
				// Only the first plane's shared material is tinted; the change reaches every
				// renderer that shares that material.
				tf.renderer.sharedMaterial.SetColor ("_TintColor", new Color (baseColor.r, baseColor.g, baseColor.b, alpha));
	
				tf = edgePlanes [1].transform;
				// Planes 1 and 3 swap the x and y scales used by planes 0 and 2.
				tf.localScale = new Vector3 (sizeRate.y * 0.5f, addRateX * 0.5f, 1.0f);
				tf.localPosition = new Vector3 (halfWidth * 0.5f, halfHeight * 0.5f, -0.2f);

				tf = edgePlanes [2].transform;
				tf.localScale = new Vector3 (addRateX * 0.5f, sizeRate.y * 0.5f, 1.0f);
				tf.localPosition = new Vector3 (halfWidth * 0.5f, -halfHeight * 0.5f, -0.2f);
	
				tf = edgePlanes [3].transform;
				tf.localScale = new Vector3 (sizeRate.y * 0.5f, addRateX * 0.5f, 1.0f);
				tf.localPosition = new Vector3 (-halfWidth * 0.5f, -halfHeight * 0.5f, -0.2f);
		}
	
		void OnDestroy ()
		{
				// Resets the shared material's tint to baseColor, since shared material changes
				// outlive this component.
				edgePlanes [0].renderer.sharedMaterial.SetColor ("_TintColor", baseColor);
		}
}
