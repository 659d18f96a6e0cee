/*
 * Locking helpers that work through an object's locker. TryLock, TryUnlock and Lockable skip any
 * type marked with DontLockAttribute, which is looked up on the runtime type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace President
{
	internal static class ILockableExtensions
	{
		public static Locker Lock(this ILockable lockable)
		{
			return lockable.locker.Lock();
		}

		public static void Unlock(this ILockable lockable)
		{
			lockable.locker.Unlock();
		}

		public static void TryLock(this ILockable lockable)
		{
			// The attribute is checked on every call, so an instance of a DontLock type is simply
			// left as it is.
			if (lockable.GetType().GetAttribute<DontLockAttribute>() == null) {
				lockable.Lock();
			}
		}

		public static void TryUnlock(this ILockable lockable)
		{
			if (lockable.GetType().GetAttribute<DontLockAttribute>() == null) {
				lockable.Unlock();
			}
		}

		public static bool IsLocked(this ILockable lockable)
		{
			return lockable.locker.isLocked;
		}

		/// <summary>
		/// Keeps only the items whose runtime type lacks DontLockAttribute. Like Locked and
		/// Unlocked, this filter is deferred and runs again each time the result is enumerated.
		/// </summary>
		public static IEnumerable<T> Lockable<T>(this IEnumerable<T> lockables) where T : ILockable
		{
			return lockables.Where(x => x.GetType().GetAttribute<DontLockAttribute>() == null);
		}

		public static IEnumerable<T> Locked<T>(this IEnumerable<T> lockables) where T : ILockable
		{
			return lockables.Where(x => x.IsLocked());
		}

		public static IEnumerable<T> Unlocked<T>(this IEnumerable<T> lockables) where T : ILockable
		{
			return lockables.Where(x => !x.IsLocked());
		}
	}
}
