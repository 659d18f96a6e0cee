/*
 * Each late frame, sets the object's forward and up to match the main camera's.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {

    void LateUpdate ()
    {
        transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back,
    Camera.main.transform.rotation * Vector3.up);
    }
}
