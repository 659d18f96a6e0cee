/*
 * Tracks locks as a list of LockerController. Unlock releases and removes the first controller
 * holding the given locker, and does nothing when no controller matches or the locker is null.
 */
using System.Collections.Generic;

namespace President
{
	internal static class LockerControllerExtensions
	{
		public static void Lock(this List<LockerController> list, ILockable locker)
		{
			if (locker != null) {
				list.Lock(locker.locker);
			}
		}

		public static void Lock(this List<LockerController> list, Locker locker)
		{
			if (locker != null) {
				// Locking the same locker twice adds two controllers, and each needs its own
				// Unlock.
				list.Add(LockerController.Create(locker));
			}
		}

		public static void Unlock(this List<LockerController> list, ILockable locker)
		{
			if (locker != null) {
				list.Unlock(locker.locker);
			}
		}

		public static void Unlock(this List<LockerController> list, Locker locker)
		{
			if (locker != null) {
				LockerController target = list.Find(x => x.locker == locker);
				if (target == null) return;

				target.Unlock();
				list.Remove(target);
			}
		}

		public static void UnlockAll(this List<LockerController> list)
		{
			list.Clear(x => x.Unlock());
		}
	}
}
