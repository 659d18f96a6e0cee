/*
 * Routes the grid camera into an offscreen capture texture shown on a plane, so blur and TV noise
 * can be applied to the picture. SetValid switches between that path and direct rendering.
 * SetUseBlur and SetNoisePower keep capture on while either effect is active. Each frame, Update
 * fits the grid camera's viewport inside the texture to the display aspect and sets the plane's
 * texture scale. The texture is limited to 2048 pixels on its longer side.
 */
using UnityEngine;

public class ScreenEffectController : MonoBehaviour
{
		[SerializeField]
		private Camera gridCamera;
	
		[SerializeField]
		private Camera clearCamera;
	
		[SerializeField]
		private RenderTexture captureTexture;
		public	RenderTexture	CaptureTexture {
				get { return captureTexture; }
		}

		[SerializeField]
		private GameObject captureRenderingPlane;
  		public GameObject RenderingPlane {
				get { return captureRenderingPlane; }
		}
		
		[SerializeField]
		private GameObject monitorFramePlane;
		public GameObject MonitorFramePlane {
				get { return monitorFramePlane; }
		}
		
		[SerializeField]
		private TiltShiftController tiltShift;
		public TiltShiftController TiltShift {
				get { return tiltShift; }
		}
		
		[SerializeField]
		private SkillEffectPlane skillEffectPlane;
		public SkillEffectPlane SkillEffectPlane {
				get { return skillEffectPlane; }
		}
		
		private float noisePower;

		private float cameraDepthDefault;
	
		private bool isUseBlur;
		private bool isUseTVNoise;
	
		/// <summary>
		/// True while the grid camera renders into captureTexture instead of the screen.
		/// </summary>
		private bool isValid = false;
		
		private bool isStretchDisplay = true;
		public bool IsStretchDisplay {
				get { return isStretchDisplay; }
				set { isStretchDisplay = value; }
		}

		private int maxSize = 2048;

		void Awake ()
		{
				cameraDepthDefault = camera.depth;

				SetValid (true);
		}
	
		/// <summary>
		/// Caps the longer side at maxSize and derives the other from the aspect. A 2560×1440
		/// screen gives 2048×1152; a 1080×2400 screen gives 921×2048. Smaller sizes pass through
		/// unchanged.
		/// </summary>
		Vector2 GetLimitedSize (int width, int height)
		{

				float aspect = (float)width / (float)height;
				if (width > height) {
						if (width > maxSize) {
								width = maxSize;
						}
						height = (int)(width / aspect);
				} else {
						if (height > maxSize) {
								height = maxSize;
						}
						width = (int)(height * aspect);
				}

				return new Vector2 (width, height);
		}
	
		void CreateCaptureTexture (int width, int height)
		{
				// Any previous texture is destroyed first, so only one capture texture is held at
				// a time; 16 is the depth buffer bit count.
				DestroyCaptureTexture ();
				captureTexture = new RenderTexture (width, height, 16);
				captureTexture.Create ();
				captureTexture.name = "captureTexture";
		}

		void DestroyCaptureTexture ()
		{
				if (captureTexture) {
						Destroy (captureTexture);
						captureTexture = null;
				}
		}

		void OnEnable ()
		{
				// A texture assigned in the Inspector is kept; one is created only when none
				// exists. The camera and plane are pointed at it on each enable.
				if (captureTexture == null) {
						var size = GetLimitedSize (Screen.width, Screen.height);
						CreateCaptureTexture ((int)size.x, (int)size.y);
				}
				gridCamera.targetTexture = captureTexture;

				captureRenderingPlane.renderer.material.mainTexture = captureTexture;
		}

		void OnDisable ()
		{
				gridCamera.targetTexture = null;
				// Disabling sends the grid camera back to the full screen.
				gridCamera.rect = new Rect (0, 0, 1, 1);
		}

		void Start ()
		{
				captureRenderingPlane.SetActive (true);
				gridCamera.targetTexture = captureTexture;
		}

		public void SetUseBlur (bool isUseBlur)
		{
				this.isUseBlur = isUseBlur;
				SetValid (isUseBlur || isUseTVNoise);
		}

		public void SetValid (bool isValid)
		{
				this.isValid = isValid;

				// The camera target changes only when its state differs from the request. The
				// clear camera runs only while capture is on, and switching off restores the
				// full-screen viewport.
				if (isValid) {
						captureRenderingPlane.SetActive (true);
						if (gridCamera.targetTexture == null) {
								gridCamera.targetTexture = captureTexture;
								clearCamera.enabled = true;
						}
				} else {
						captureRenderingPlane.SetActive (false);
						if (gridCamera.targetTexture != null) {
								gridCamera.targetTexture = null;
								gridCamera.rect = new Rect (0, 0, 1, 1);
								clearCamera.enabled = false;
						}
				}
		}
	
		bool IsValid ()
		{
				return isValid;
		}

		Vector2 PowerOfTwo (Vector2 vec)
		{
				return new Vector2 (Mathf.ClosestPowerOfTwo ((int)vec.x), Mathf.ClosestPowerOfTwo ((int)vec.y));
		}

		void Update ()
		{
				bool widthIsBase = true;
				float captureSizeRateAspect = (float)captureTexture.width / (float)captureTexture.height;
				// Compares display and texture aspects. Texture 16:9 (1.78) on a 2.0 display keeps
				// width as base, and the viewport height is 1.78 / 2.0 = 0.89. On a 1.5 display
				// the viewport width is 1.5 / 1.78 = 0.84 instead.
				if (camera.aspect < captureSizeRateAspect) {
						widthIsBase = false;
				}
				if (widthIsBase) {
						if (isValid) {
								gridCamera.rect = new Rect (0, 0, 1.0f, captureSizeRateAspect / camera.aspect);
						}
						captureRenderingPlane.renderer.material.SetTextureScale ("_MainTex", new Vector2 (1.0f, camera.aspect / captureSizeRateAspect));
				} else {
						if (isValid) {
								gridCamera.rect = new Rect (0, 0, camera.aspect / captureSizeRateAspect, 1.0f);
						}
						captureRenderingPlane.renderer.material.SetTextureScale ("_MainTex", new Vector2 (camera.aspect / captureSizeRateAspect, 1.0f));
				}
		
				if (isStretchDisplay) {
						// With stretching on, the plane and monitor frame span the display aspect
						// horizontally and are flattened in z.
						captureRenderingPlane.transform.localScale = new Vector3 (camera.aspect, 1.0f, 0.0f);
						monitorFramePlane.transform.localScale = new Vector3 (camera.aspect, 1.0f, 0.0f);
				}
		}
		
		public Vector2 GetPlaneScale ()
		{
				return new Vector2 (camera.aspect, 1.0f);
		}

		public void SetNoisePower (float pow)
		{
				noisePower = pow;
				captureRenderingPlane.renderer.material.SetFloat ("_NoisePower", noisePower);
				// Noise counts as on for any power not approximately zero.
				isUseTVNoise = !Mathf.Approximately(pow, 0.0f);
				SetValid (isUseTVNoise || isUseBlur);
		}

		public void SetDepthDefault ()
		{
				camera.depth = cameraDepthDefault;
		}

		public void SetDepthFront ()
		{
				// Depth 10 draws this camera over lower-depth cameras; SetDepthDefault restores
				// the depth saved in Awake.
				camera.depth = 10.0f;
		}

}
