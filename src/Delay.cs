/*
 * Activates target after Time seconds. A 0-to-0 iTween value tween acts as a timer: comp fires on
 * completion, and the empty up handler serves as its onupdate target.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

		public GameObject		target;
		public float			Time = 1.0f;
	
    void Start () {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 0,
            "time", Time,
            "onupdate", "up",
            "oncomplete", "comp"));
    }
    
#region EventHandler
		private void comp ()
		{
				target.SetActive (true);
		}
	
		private void up (float value)
		{
		}
		#endregion
}
