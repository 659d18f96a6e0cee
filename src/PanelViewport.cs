using UnityEngine;

/// <summary>
/// Panel viewport.
/// </summary>
public class PanelViewport : MonoBehaviour {

    /// <summary>
    /// The viewport.
    /// </summary>
    public Vector2 Viewport;

    /// <summary>
    /// Target screen width
    /// </summary>
    public const int TARGET_SCREEN_WIDTH = 800;

    /// <summary>
    /// Target screen height
    /// </summary>
    public const int TARGET_SCREEN_HEIGHT = 480;

    /// <summary>
    /// Gets a value indicating whether this aspect is wide.
    /// </summary>
    /// <value><c>true</c> if this aspect is wide; otherwise, <c>false</c>.</value>
    public static bool IsAspectWide {
        get {
            // Cross-multiplied to avoid division. 1920x1080 gives 480*1920 = 921600 > 800*1080 =
            // 864000, so wider than 5:3.
            return TARGET_SCREEN_HEIGHT * Screen.width > TARGET_SCREEN_WIDTH * Screen.height;
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this aspect is tall.
    /// </summary>
    /// <value><c>true</c> if this aspect is tall; otherwise, <c>false</c>.</value>
    public static bool IsAspectTall {
        get {
            // Exactly 5:3 is neither wide nor tall.
            return TARGET_SCREEN_HEIGHT * Screen.width < TARGET_SCREEN_WIDTH * Screen.height;
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
        SetViewport();
    }

    /// <summary>
    /// Sets the viewport.
    /// </summary>
    public void SetViewport() {
        Vector3 pos = transform.localPosition;
        float height = TARGET_SCREEN_HEIGHT;
        // Height is fixed at 480 units and width follows the real aspect: 1920x1080 gives 853.3.
        float width = height * Screen.width / Screen.height;
        // Viewport is a 0..1 fraction with 0.5 at the centre. On 1920x1080, (1, 0.5) maps to x
        // 426.7, y 0.
        transform.localPosition = new Vector3((Viewport.x - 0.5f) * width, (Viewport.y - 0.5f) * height, pos.z);
    }
    
    /// <summary>
    /// Raises the draw gizmos event.
    /// </summary>
    void OnDrawGizmos() {
        // Edit mode only. It uses the 800x480 reference instead of the real screen and writes the
        // position while gizmos draw.
        if (!Application.isPlaying) {
            Vector3 pos = transform.localPosition;
            float height = TARGET_SCREEN_HEIGHT;
            float width = height * TARGET_SCREEN_WIDTH / TARGET_SCREEN_HEIGHT;
            transform.localPosition = new Vector3((Viewport.x - 0.5f) * width, (Viewport.y - 0.5f) * height, pos.z);
        }
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public void Reset() {
        SetViewport();
    }
}
