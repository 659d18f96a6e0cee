/*
 * Extension methods that forward lock calls on an ILockable to its locker. Try variants do nothing
 * for types marked with DontLockAttribute, and lazy sequence filters select by that attribute or
 * by lock state.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using President;

namespace Core{
	static class LockExtensions{
    	public static Locker Lock( this President.ILockable lockable ){
			return lockable.locker.Lock();
		}
		
		public static void Unlock( this President.ILockable lockable ){
			lockable.locker.Unlock();
		}

		/// <summary>
		/// Returns nothing, so callers cannot tell whether a lock was taken; a marked type is
		/// silently skipped.
		/// </summary>
		public static void TryLock( this President.ILockable lockable )
		{
			if( lockable.GetType().GetAttribute<President.DontLockAttribute>() == null )
			{
				Lock( lockable );
			}
		}
		
		public static void TryUnlock( this President.ILockable lockable )
		{
			if( lockable.GetType().GetAttribute<President.DontLockAttribute>() == null )
			{
				Unlock( lockable );
			}
		}
		
		public static bool IsLocked( this President.ILockable lockable )
		{
			return lockable.locker.isLocked;
		}
		
		public static IEnumerable< T > Lockable<T>( this IEnumerable<T> lockables )
		  where T : President.ILockable
		{
			return lockables.Where( x => x.GetType().GetAttribute<President.DontLockAttribute>() == null );
		}
		
		/// <summary>
		/// Locked and Unlocked read each element's locker during enumeration, so the result
		/// reflects state at that moment, not at call time.
		/// </summary>
		public static IEnumerable< T > Locked<T>( this IEnumerable<T> lockables )
		  where T : President.ILockable
		{
			return lockables.Where( x => x.IsLocked()  );
		}
		
		public static IEnumerable< T > Unlocked<T>( this IEnumerable<T> lockables )
		  where T : President.ILockable
		{
			return lockables.Where( x => x.IsLocked() == false  );
		}
	}
}
