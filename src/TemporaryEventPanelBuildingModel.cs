using UnityEngine;
using President.Models.Defs;

/// <summary>
/// Empty behaviour with no fields or logic of its own.
/// </summary>
public class TemporaryEventPanelBuildingModel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    

    
}
