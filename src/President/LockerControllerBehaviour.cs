/*
 * Component that keeps the lock controllers of a GameObject, forwards Lock and Unlock to the list
 * extensions, and releases any still held when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace President
{
	public class LockerControllerBehaviour : MonoBehaviour
	{
		private List<LockerController> m_lockerControllers = new List<LockerController>();

		public List<LockerController> lockerControllers
		{
			get
			{
				return m_lockerControllers;
			}
		}

		public void Lock(ILockable locker)
		{
			m_lockerControllers.Lock(locker);
		}
		public void Lock(Locker locker)
		{
			m_lockerControllers.Lock(locker);
		}
		public void Unlock(ILockable locker)
		{
			m_lockerControllers.Unlock(locker);
		}
		public void Unlock(Locker locker)
		{
			m_lockerControllers.Unlock(locker);
		}

		private void OnDestroy()
		{
			m_lockerControllers.UnlockAll();
			m_lockerControllers.Clear();
		}
	}
}
namespace Core
{
	using President;
	using UnityEngine;

	static class BehaviourExtensions
	{
		public static LockerControllerBehaviour LockerController(this MonoBehaviour behaviour)
		{
			// An existing component is reused, so every caller on the same GameObject shares one
			// list.
			var c = behaviour.GetComponent<LockerControllerBehaviour>();
			if (c == null)
			{
				c = behaviour.gameObject.AddComponent<LockerControllerBehaviour>();
			}
			return c;
		}
	}
}
