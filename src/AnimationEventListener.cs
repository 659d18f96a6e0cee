using UnityEngine;

/// <summary>
/// Sits on an animated object and hands the events of its animation clips on to SendTarget
/// (e.g. the subtitles of the opening movie).
/// </summary>
public class AnimationEventListener : MonoBehaviour
{
	public GameObject SendTarget;

	public void DispMessage(string id)
	{
		if (SendTarget != null) SendTarget.SendMessage("DispMessage", id, SendMessageOptions.DontRequireReceiver);
	}

	public void EraseMessage()
	{
		if (SendTarget != null) SendTarget.SendMessage("EraseMessage", SendMessageOptions.DontRequireReceiver);
	}

	public void Remove()
	{
		if (SendTarget != null) SendTarget.SendMessage("Remove", SendMessageOptions.DontRequireReceiver);
	}
}
