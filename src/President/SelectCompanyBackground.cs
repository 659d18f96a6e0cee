/*
 * Builds a background scene for this screen from a Resources prefab. The prefab is placed under
 * this object, and its animated camera renders into the grid camera's capture texture. That
 * texture is shown on a plane through the given shader, tinted grey and widened to the screen
 * aspect. Setup also turns on the screen blur and sets a global outline size for shaders. Cleanup
 * destroys the instance that Setup created.
 */
using UnityEngine;
using System;
using President.Grid;
using President.Views;

namespace President
{
		public class SelectCompanyBackground : SingletonBehaviour<SelectCompanyBackground>
		{
				[SerializeField]
				private GameObject capturedImageRenderingPlane;
				[SerializeField]
				private Shader renderingShader;
				[SerializeField]
				private Blur screenBlur;

				private GameObject resultBg;
				private GameObject resultBgCameraAnimeObject;
				private Camera resultBgCamera;
				private float baseAspect = 1.0f;

				//	back
				public void Setup (Action onExit)
				{
						// The result is parented under this object with identity local transform,
						// so it follows this object's placement.
						resultBg = (GameObject)GameObject.Instantiate (Resources.Load ("Gacha/Prefabs/Gacha_result_loop"));
						resultBg.transform.parent = this.transform;
						resultBg.transform.localPosition = Vector3.zero;
						resultBg.transform.localRotation = Quaternion.identity;
						resultBg.transform.localScale = Vector3.one;
						resultBgCameraAnimeObject = resultBg.transform.FindChild ("gacha_camera").gameObject;
						var animeListener = resultBgCameraAnimeObject.GetComponent<AnimationEventListener> ();
						// Animation events raised on the prefab's camera object are forwarded to
						// this object.
						animeListener.SendTarget = gameObject;
				
						resultBgCamera = resultBgCameraAnimeObject.transform.FindChild ("Main Camera").camera;
				
						//	cameraパス
						var cameraConverter = resultBgCameraAnimeObject.GetComponent<MayaCameraConverter> ();
						cameraConverter.TargetCamera = resultBgCamera;
				
						// Rendering into the shared capture texture is what lets the plane below
						// display this scene.
						resultBgCamera.targetTexture = GridCamera.Instance.ScreenEffect.CaptureTexture;
				
						baseAspect = (float)Screen.width / (float)Screen.height;
				
						capturedImageRenderingPlane.renderer.material.mainTexture = GridCamera.Instance.ScreenEffect.CaptureTexture;
						capturedImageRenderingPlane.renderer.material.shader = renderingShader;
						// Width scaled by screen width over height: a 1920×1080 screen gives 1.78.
						capturedImageRenderingPlane.transform.localScale = new Vector3(baseAspect, 1.0f, 1.0f);
						
						capturedImageRenderingPlane.renderer.material.color = new Color (0.5f, 0.5f, 0.5f, 1.0f);

						screenBlur.enabled = true;
						Shader.SetGlobalFloat ("_OutlineSize", 1.3f);
				}
			
				//	cleanup
				public void Cleanup ()
				{
						// Safe to call repeatedly; the reference is cleared after the first
						// destroy.
						if (resultBg != null) {
								UnityEngine.Object.Destroy (resultBg);
								resultBg = null;
						}
				}
		}
}
