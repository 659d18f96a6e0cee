/*
 * Reads the current user from GridFacade on every frame.
 */
using UnityEngine;
using President.Grid;

public class Counter : MonoBehaviour
{
    public TextMesh Text;
	
    private void Update ()
    {
	var userModel = GridFacade.Instance.currentUser;
	if (userModel != null) {
	}
    }
}
