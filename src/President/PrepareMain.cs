/*
 * Sets up the bootstrap scene. Awake creates the Fade from Resources as a child and calls
 * OutImmediate. Start then begins loading the "Main" scene additively, so the fade already exists
 * when that load starts.
 */
using UnityEngine;
using President.ViewModels;

namespace President {
  public class PrepareMain : MonoBehaviour {
    protected void Awake() {
      var fade = ((GameObject)Instantiate(Resources.Load("Common/Fade"))).GetComponent<Fade>();
      fade.name = "Fade";
      fade.transform.parent = transform;
      fade.transform.localPosition = Vector3.zero;
      fade.transform.localRotation = Quaternion.identity;
      fade.transform.localScale = Vector3.one;
      fade.OutImmediate(false);
    }

    protected void Start() {
      Application.LoadLevelAdditiveAsync("Main");
    }
  }

}
