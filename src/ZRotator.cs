/*
 * Spins the object around its local z axis at omega degrees per second, scaled by frame time. When
 * isResetEnable is set, each enable first restores the rotation recorded in Awake.
 */
using UnityEngine;

public class ZRotator : MonoBehaviour
{
    [SerializeField] private float omega;
    [SerializeField] private bool isResetEnable;
    private Quaternion defaultRotate;

    private void Awake()
    {
        defaultRotate = transform.localRotation;
    }

    private void OnEnable()
    {
        if (isResetEnable) transform.localRotation = defaultRotate;
    }

    private void Update()
    {
        var delta = Quaternion.Euler(0, 0, omega * Time.deltaTime);
        transform.localRotation *= delta;
    }
}
