/*
 * Logs, every 60th frame, how much the managed heap has grown since Awake. Calls to Acquire, which
 * attaches the component, are compiled out unless ENABLE_MEMORY_PROFILE is defined.
 */
using UnityEngine;
using System;
using System.Diagnostics;

namespace President
{
	public class MemoryProfiler : MonoBehaviour
	{
		private long m_baseMemory;

		private void Awake()
		{
			m_baseMemory = GC.GetTotalMemory(false);
		}

		private void Update()
		{
			if (Time.frameCount % 60 == 0)
			{
				var currentMemory = GC.GetTotalMemory(false);
				UnityEngine.Debug.Log("mem: " + (currentMemory - m_baseMemory));
			}
		}

		[Conditional("ENABLE_MEMORY_PROFILE")]
		public static void Acquire(GameObject target)
		{
			target.AddComponent<MemoryProfiler>();
		}
	}
}
