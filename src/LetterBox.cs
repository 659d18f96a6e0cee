/*
 * Sets the orthographic camera to one world unit per screen pixel and places the top and bottom
 * bar objects symmetrically, so the visible area matches the base aspect ratio. UpdateSize runs
 * every frame, but the bars move only when the display aspect changes.
 */
using UnityEngine;
using System.Collections;

public class LetterBox : MonoBehaviour {
    [SerializeField]
    float baseWidth;
    [SerializeField]
    float baseHeight;
    [SerializeField]
    GameObject top;
    [SerializeField]
    GameObject bottom;

    /// <summary>
    /// Starts at 0, so the first UpdateSize always positions the bars.
    /// </summary>
    float checkedDispAspect = 0;

    void Update() {
        UpdateSize();
    }

    IEnumerator RegularlyUpdate(float time) {
        while (true) {
            yield return new WaitForSeconds(time);
            UpdateSize();
        }
    }

    void UpdateSize() {
        camera.orthographicSize = Screen.height / 2.0f;

        var baseAspect = baseWidth / baseHeight;
        var dispAspect = (float)Screen.width / (float)Screen.height;

        if (!Mathf.Approximately(checkedDispAspect, dispAspect)) {
            // Example: a 16:9 base on a 1024x768 screen gives 384 / (1.778 / 1.333) = 288, so the
            // bars sit at +288 and -288.
            var x = Screen.height * 0.5f / (baseAspect / dispAspect);

            top.transform.localPosition = new Vector3(0, x, 0);
            bottom.transform.localPosition = new Vector3(0, -x, 0);

            checkedDispAspect = dispAspect;
        }
    }
}
