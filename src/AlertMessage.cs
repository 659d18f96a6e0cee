/*
 * Fades a spawned alert out over `time` seconds and then destroys it. Start records the starting
 * colour and position and runs an iTween value from 1 to 0. Each update scales the colour's alpha
 * by the current value and offsets the object along z. On completion the object is destroyed.
 */
using UnityEngine;

public class AlertMessage : MonoBehaviour
{
	[SerializeField]
	private TextMeshHelper textMeshHelper; 

	private Vector3 defaultPosition;
	[SerializeField]
	private float time = 2f;
	private Color defaultColor = Color.white;

	public void Start()
	{
		if (textMeshHelper != null)
		{
			// Takes the prefab's own text colour when a helper is set, otherwise keeps white.
			defaultColor = textMeshHelper.textMesh.color;
		}

		defaultPosition = this.transform.position;
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", time,
			"easetype", iTween.EaseType.easeInQuint,
			"onupdate", "OnUpdateFade",
			"oncomplete", "OnHide"));
	}
	
	private void OnUpdateFade(float value)
	{
		textMeshHelper.SetColor(new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a * value));
		// At value 1 the object is 150 units toward negative z from its start, and it eases back
		// to the start as value reaches 0.
		this.transform.position = defaultPosition + new Vector3(0, 0, -value*150f);
	}
	
	private void OnHide()
	{
		GameObject.Destroy(this.gameObject);
	}
}
