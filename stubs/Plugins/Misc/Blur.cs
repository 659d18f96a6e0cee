// Stands in for the Standard Assets image effect Blur: a camera component that keeps its blur size and blurs nothing.
using UnityEngine;

public class Blur : MonoBehaviour
{
	public float blurSize = 3.0f;
}
