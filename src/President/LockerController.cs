/*
 * Ties one Lock of a Locker to an object's lifetime. The constructor locks, and Unlock, Dispose
 * and the finalizer each release. Because the reference is cleared after the first release, later
 * calls do nothing. The list extensions add a new controller on each Lock, and Unlock releases and
 * removes one controller for the given locker.
 */
using System;

namespace President
{
	public class LockerController : IDisposable
	{
		private Locker m_locker;

		public Locker locker
		{
			get
			{
				return m_locker;
			}
		}
		
		private LockerController(Locker locker)
		{
			m_locker = locker;
			m_locker.Lock();
		}
		public void Unlock()
		{
			if (m_locker != null)
			{
				m_locker.Unlock();
				m_locker = null;
			}
		}
		/// <summary>
		/// A controller that is never unlocked or disposed still releases its count when it is
		/// garbage collected.
		/// </summary>
		~LockerController()
		{
			Unlock();
		}

		public void Dispose()
		{
			Unlock();
		}

		public static LockerController Create(Locker locker)
		{
			return new LockerController(locker);
		}
		public static LockerController Create(ILockable locker)
		{
			return new LockerController(locker.locker);
		}
	}
}
namespace Core
{
	using President;
	using System.Collections.Generic;

	static class LockerListExtensions
	{
		public static void Lock(this List<LockerController> list, ILockable locker)
		{
			if (locker != null)
			{
				Lock(list, locker.locker);
			}
		}
		public static void Lock(this List<LockerController> list, Locker locker)
		{
			if (locker != null)
			{
				list.Add(LockerController.Create(locker));
			}
		}
		public static void Unlock(this List<LockerController> list, ILockable locker)
		{
			if (locker != null)
			{
				Unlock(list, locker.locker);
			}
		}
		public static void Unlock(this List<LockerController> list, Locker locker)
		{
			if (locker != null)
			{
				// Only the first matching controller is released. A locker locked twice through
				// the list holds two controllers and needs two Unlock calls.
				var controller = list.Find(x => x.locker == locker);
				if (controller == null)
				{
					return;
				}

				controller.Unlock();
				list.Remove(controller);
			}
		}
		public static void UnlockAll(this List<LockerController> list)
		{
			list.Clear(x => x.Unlock());
		}
	}
}
