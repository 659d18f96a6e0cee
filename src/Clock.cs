/*
 * Draws the current time from TimeProvider, in local time, as a label near the top-left of the
 * screen; in edit mode it draws only when showInEditor is set.
 */
using UnityEngine;
using System.Text;
using President;

[ExecuteInEditMode]
public class Clock : MonoBehaviour {
    public bool showInEditor = false;
    public bool show = true;

    public void Start () {
	useGUILayout = false;
    }

    public void OnGUI() {
	if (!show || (!Application.isPlaying && !showInEditor)) {
	    return;
	}
	    
	var str = new StringBuilder();

	str.Append("\n");
	str.Append("\n");
	str.Append("\n");

	str.Append("time\t\t\t");
	str.Append(TimeProvider.time.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));	
	
	GUI.Label(new Rect(10, 5, 1000, 200), str.ToString());
    }
}
