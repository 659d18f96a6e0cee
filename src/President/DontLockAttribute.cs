/*
 * Marker attribute; TryLock, TryUnlock and Lockable skip types carrying it.
 */
using System;

namespace President
{
	public class DontLockAttribute : Attribute
	{}
}
