/*
 * Draws two banners at the top-left and bottom-right corners of the display camera for a skill
 * effect. Play tweens appearRate from 0 to 0.5 and, when done, scales the text roots from flat to
 * full height. PlayRemove tweens appearRate back to 0 and then hides the banners. Update places
 * the banners every frame from appearRate, the view size and the corner positions, and scrolls the
 * text textures.
 */
using UnityEngine;

public class SkillEffectPlane : MonoBehaviour
{
		[SerializeField]
		private Camera dispCamera;
		[SerializeField]
		private GameObject ltPlane;
		[SerializeField]
		private GameObject rbPlane;
		[SerializeField]
		private GameObject ltTextRoot;
		[SerializeField]
		private GameObject rbTextRoot;
		[SerializeField]
		private MeshRenderer ltText;
		private float ltTextTexOffsetX = 0.0f;
		[SerializeField]
		private MeshRenderer rbText;
		private float rbTextTexOffsetX = 0.0f;

		/// <summary>
		/// Distance from each corner is 5 × (1 − appearRate): 5 units at 0 and 2.5 at the fully
		/// shown value 0.5.
		/// </summary>
		public float appearRate = 0.0f;
	
		void Start ()
		{
				ltPlane.SetActive (false);
				rbPlane.SetActive (false);
		}
		
		public void Play ()
		{
				ltPlane.SetActive (true);
				rbPlane.SetActive (true);
				ltTextRoot.transform.localScale = new Vector3 (1, 0, 1);
				rbTextRoot.transform.localScale = new Vector3 (1, 0, 1);
				// iTween calls OnUpdate and OnCompleteAppear on this object by name; easeOutBack
				// overshoots, so appearRate briefly passes 0.5.
				iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 0.5f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "OnUpdate", "oncomplete", "OnCompleteAppear"));
		}
		
		public void PlayRemove ()
		{
				iTween.ValueTo (gameObject, iTween.Hash ("from", 0.5f, "to", 0.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "onupdate", "OnUpdate", "oncomplete", "OnCompleteRemove"));
		}

		void OnUpdate (float rate)
		{
				appearRate = rate;
		}
		
		void OnCompleteAppear ()
		{
				iTween.ScaleTo (ltTextRoot.gameObject, iTween.Hash ("name", "SkillScale", "scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
				iTween.ScaleTo (rbTextRoot.gameObject, iTween.Hash ("name", "SkillScale", "scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}
		
		void OnCompleteRemove ()
		{
				// Stops any still-running "SkillScale" tweens so text scaling cannot continue
				// after the banners are hidden.
				iTween.StopByName (ltTextRoot.gameObject, "SkillScale");
				iTween.StopByName (rbTextRoot.gameObject, "SkillScale");
				ltPlane.SetActive (false);
				rbPlane.SetActive (false);
		}

		void Update ()
		{
				float aspect = dispCamera.aspect;
		
				float halfWidth = dispCamera.orthographicSize * aspect;
				float halfHeight = dispCamera.orthographicSize;
		
				// Angle of the view's diagonal: orthographic size 5 at aspect 16:9 gives
				// half-width 8.89 and about 29.4 degrees.
				float rad = Mathf.Atan2 (halfHeight, halfWidth);
				float deg = rad * Mathf.Rad2Deg;
		
				ltPlane.transform.localRotation = Quaternion.Euler (0.0f, 180.0f, -deg);
				// The bottom-right banner is turned a further 180 degrees so it mirrors the
				// top-left one.
				rbPlane.transform.localRotation = Quaternion.Euler (0.0f, 180.0f, -deg + 180.0f);
		
				// Viewport (0,1) is the top-left corner and (1,0) is the bottom-right.
				Vector3 disp_lt = dispCamera.ViewportToWorldPoint (new Vector2 (0, 1));
				disp_lt.z = 0.0f;
				Vector3 disp_rb = dispCamera.ViewportToWorldPoint (new Vector2 (1, 0));
				disp_rb.z = 0.0f;
		
				// Each banner is pushed out along its own rotated up axis, away from the screen as
				// appearRate falls.
				Vector3 off_lt = ltPlane.transform.localRotation * Vector3.up;
				off_lt = off_lt.normalized * (5.0f * (1.0f - appearRate));
				off_lt.z = 0.0f;
		
				Vector3 off_rb = rbPlane.transform.localRotation * Vector3.up;
				off_rb = off_rb.normalized * (5.0f * (1.0f - appearRate));
				off_rb.z = 0.0f;
		
				ltPlane.transform.position = disp_lt + off_lt;
				rbPlane.transform.position = disp_rb + off_rb;
		
				// Local z is reset to 0 after the world-space placement, keeping the banners in
				// their parent's plane.
				ltPlane.transform.localPosition = new Vector3 (ltPlane.transform.localPosition.x, ltPlane.transform.localPosition.y, 0.0f);
				rbPlane.transform.localPosition = new Vector3 (rbPlane.transform.localPosition.x, rbPlane.transform.localPosition.y, 0.0f);

				// Offset falls by elapsed seconds and stays within (−1, 0] through %, so the text
				// scrolls one texture width per second.
				ltTextTexOffsetX -= Time.deltaTime;
				ltTextTexOffsetX %= 1.0f;
				ltText.material.mainTextureOffset = new Vector2 (ltTextTexOffsetX, 0);

				rbTextTexOffsetX -= Time.deltaTime;
				rbTextTexOffsetX %= 1.0f;
				rbText.material.mainTextureOffset = new Vector2 (rbTextTexOffsetX, 0);
		}
}
