// Stands in for 2D Toolkit's progress bar (tk2dUIProgressBar): keeps its value from 0 to 1.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField] float percent;

	public float Value
	{
		get { return percent; }
		set { percent = Mathf.Clamp01(value); }
	}
}
