/*
 * Returns the object's LockerControllerBehaviour, adding one on first use, so repeated calls share
 * the same component.
 */
using UnityEngine;

namespace President
{
	internal static class LockerControllerBehaviourExtensions
	{
		public static LockerControllerBehaviour LockerController(this MonoBehaviour behaviour)
		{
			var controller = behaviour.GetComponent<LockerControllerBehaviour>();
			if (controller == null) {
				controller = behaviour.gameObject.AddComponent<LockerControllerBehaviour>();
			}
			return controller;
		}
	}
}
