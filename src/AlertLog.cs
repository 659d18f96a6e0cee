/*
 * Creates alert message objects from prefabs, makes each a child of this singleton and writes the
 * given text into every TextMesh inside it. AddMessage creates the fixed prefab at this object's
 * position. The world-position overload converts through the grid camera to screen space and hands
 * off to AddScreenMessage, which places the floating prefab through the UI camera.
 * AddMessageWithTween tints a fixed alert green and plays its tween.
 */
using UnityEngine;
using President.Grid;
using President.Tweening;

public class AlertLog : Singleton<AlertLog>
{

	/// <summary>
	/// Prefab used by AddMessage(string); FloatAlertMessage is the prefab used for messages placed
	/// at a screen point.
	/// </summary>
	public AlertMessage AlertMessage;
	public AlertMessage FloatAlertMessage;

	public void AddMessageWithTween(string message)
	{
		AlertMessage alert_message = AddMessage(message);
		alert_message.GetComponent<TextMesh>().color = Color.green;
		alert_message.PlayTween();
	}

	public AlertMessage AddMessage(string message)
	{
		var alert_message = Instantiate(AlertMessage, this.transform.position, Quaternion.identity);
		
		if (alert_message == null)
		{
			return null;
		}

		var alert_obj = alert_message.gameObject;
		
		alert_obj.transform.parent = this.transform;
			
		var textMeshes = alert_obj.GetComponentsInChildren<TextMesh>();
		foreach (var textMesh in textMeshes)
		{
			// Every TextMesh in the hierarchy gets the same text, so all text layers of the prefab
			// show one message.
			TextMeshUtility.SetText(textMesh, message, string.Empty);
		}

		return alert_message;
	}

	public AlertMessage AddMessage(string message, Vector3 world)
	{
		var pos = GridCamera.Instance.camera.WorldToScreenPoint(world);
		var pos_vec2 = new Vector2(pos.x, pos.y);
		return AddScreenMessage(message, pos_vec2);
	}

	public AlertMessage AddScreenMessage(string message, Vector2 screen)
	{
		// Keeps x inside the middle third of the screen. On a 900-pixel-wide screen the allowance
		// is 300, so x is clamped to 300..600.
		var allowance = Screen.width / 3f;
		screen.x = Mathf.Clamp(screen.x, allowance, Screen.width - allowance);

		var convert = DisplayManager.Instance.UICamera.ScreenToWorldPoint(screen);
		// The z value is zeroed so the message sits on the UI plane.
		convert.z = 0;

		var alert_message = Instantiate(FloatAlertMessage, this.transform.position, Quaternion.identity);
		
		if (alert_message == null)
		{
			return null;
		}

		var alert_obj = alert_message.gameObject;
		
		alert_obj.transform.parent = this.transform;
		// Position is set after parenting, so the object lands at the computed world point.
		alert_obj.transform.position = convert;
		
		var textMeshes = alert_obj.GetComponentsInChildren<TextMesh>();
		foreach (var textMesh in textMeshes)
		{
			TextMeshUtility.SetText(textMesh, message, string.Empty);
		}
		
		return alert_message;
	}

}
