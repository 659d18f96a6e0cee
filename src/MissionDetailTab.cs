/*
 * Has no behaviour; Start and Update are empty.
 */
using UnityEngine;

public class MissionDetailTab : MonoBehaviour
{
	void Start () {
	}
	
	void Update () {
	
	}


}
