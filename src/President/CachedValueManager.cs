/*
 * Holds a version counter that each Update call raises by one; defaultManager is a shared
 * instance.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

namespace President
{
	public class CachedValueManager
	{
		public static CachedValueManager defaultManager = new CachedValueManager();

		public int version { get; private set; }

		public void Update()
		{
			version++;
		}
	}
}
