/*
 * Animates the number in a TextMesh from its current value up or down to a target over Duration
 * seconds.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextCountUp : MonoBehaviour {

	public float Duration=1;

	public void SetCount(int value){
		// The current text must parse as an int, or int.Parse throws.
		iTween.ValueTo (gameObject, iTween.Hash ("from", int.Parse ( GetComponent<TextMesh>().text), "to",value, "time",Duration, "onupdate","UpdateHandler"));
	}

	public void UpdateHandler(float value){
		TextMeshUtility.SetText(GetComponent<TextMesh>(),((int)value).ToString(),string.Empty);
	}

}
