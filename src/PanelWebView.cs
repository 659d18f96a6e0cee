/*
 * Hosts a native web view inside margins given in camera units. InitWebView creates a
 * WebViewObject on a new game object, converts the margins to pixels and returns it.
 * DestroyWebView hides and destroys it. In the editor, a red wire box shows the area inside the
 * margins.
 */
using UnityEngine;
using System;

using President.Views;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelWebView : BasicPanel {
  [SerializeField]
  private MarginSet m_margin;
  public MarginSet margin {
    get { return m_margin; }
  }
  private WebViewObject m_webViewObject = null;

  [Serializable]
  public class MarginSet {
    public float left = 0.0f;
    public float top = 0.0f;
    public float right = 0.0f;
    public float bottom = 0.0f;
  }

  public WebViewObject InitWebView(Action<string> cb = null) {
    m_webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject>();
    m_webViewObject.Init(cb);

    // ratio turns camera units into pixels, and deff is half of the extents beyond the native
    // area, added to each side. A target width of 1280 over extents of 640 gives a ratio of 2, so
    // a left margin of 10 with deff 0 becomes 20 pixels, truncated.
    float ratio_x, ratio_y , deff_x , deff_y;
    ratio_x = tk2dCamera.Instance.TargetResolution.x / tk2dCamera.Instance.ScreenExtents.width;
    ratio_y = tk2dCamera.Instance.TargetResolution.y / tk2dCamera.Instance.ScreenExtents.height;
    deff_x = (tk2dCamera.Instance.ScreenExtents.width - tk2dCamera.Instance.NativeScreenExtents.width) / 2;
    deff_y = (tk2dCamera.Instance.ScreenExtents.height - tk2dCamera.Instance.NativeScreenExtents.height) / 2;

    m_webViewObject.SetMargins(
      (int)((margin.left+deff_x) * ratio_x),
      (int)((margin.top+deff_y) * ratio_y),
      (int)((margin.right+deff_x) * ratio_x),
      (int)((margin.bottom+deff_y) * ratio_y));

    return m_webViewObject;
  }

  public void DestroyWebView() {
    if( m_webViewObject != null ) {
      m_webViewObject.SetVisibility(false);
      UnityEngine.Object.Destroy(m_webViewObject);
      UnityEngine.Object.Destroy(m_webViewObject.gameObject);
      // Clearing the field makes a second call do nothing.
      m_webViewObject = null;
    }
  }

  private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Vector3 position = this.transform.position;
		// The box's centre shifts by half the margin difference, and its size is the native
		// resolution minus both margins. A width of 960 with left 40 and right 20 gives 900,
		// shifted 10 right.
		position.x = position.x + (margin.left - margin.right) / 2;
		position.y = position.y + (margin.bottom - margin.top) / 2 ;
		Vector3 worldSize = new Vector3(
      (float)tk2dCamera.Instance.nativeResolutionWidth,
      (float)tk2dCamera.Instance.nativeResolutionHeight, 0);
		worldSize.x = worldSize.x - (margin.left + margin.right);
		worldSize.y = worldSize.y - (margin.top + margin.bottom);
		Gizmos.DrawWireCube(position, worldSize);
	}
}
