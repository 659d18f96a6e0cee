/*
 * Turns the OnDigEvent animation event into a Dig callback for subscribers.
 */
using UnityEngine;
using System;

public class VisitorAnimationEventReceiver : MonoBehaviour
{
	public enum AnimEvent
	{
		Dig,
	}

	public Action<AnimEvent> onEvent;

	void OnDigEvent()
	{
		if (onEvent != null)
		{
			onEvent(AnimEvent.Dig);
		}
	}
}
