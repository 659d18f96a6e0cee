/*
 * Each frame, fits the camera viewport vertically so its aspect matches the configured base ratio.
 * The render texture size is used when one is set.
 */
using UnityEngine;

public class StretchViewportFromScreenSize : MonoBehaviour
{
	public int baseWidth = 16;
	public int baseHeight = 9;

	void Start() {
	}

	public float GetBaseAspect()
	{
		return (float)this.baseWidth / (float)this.baseHeight;
	}

	void Update ()
	{
		// 元画面サイズ
		float baseAspect = this.GetBaseAspect();

		// 画面サイズ 
		float aspect = (float)Screen.width / Screen.height;

		if (camera.targetTexture != null) {
			aspect = (float)camera.targetTexture.width / camera.targetTexture.height;
		} else {
			aspect = (float)Screen.width / Screen.height;
		}

		// 補正不要なら何もしない
		if (Mathf.Approximately(aspect, baseAspect)) {
			return;
		}

		float scale = aspect / baseAspect;

		// For example, a 480x800 screen (0.6) against 16:9 (about 1.78) gives a scale of about
		// 0.34, centred from y of about 0.33.
		camera.rect = new Rect(0, ((1 - scale) * 0.5f), 1, scale);
	}
}
