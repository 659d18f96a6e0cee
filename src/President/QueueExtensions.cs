/*
 * In one pass, removes every element for which func returns true and keeps the rest in order. With
 * an even test, [1,2,3,4] becomes [1,3].
 */
using System;
using System.Collections.Generic;

namespace President
{
	internal static class QueueExtensions
	{
		public static void Filter<T>(this Queue<T> queue, Func<T, bool> func)
		{
			if (queue.Count == 0) return;
			
			for (int count = queue.Count, i = 0; i < count; i++) {
				T element = queue.Dequeue();
				if (!func(element)) queue.Enqueue(element);
			}
		}
	}
}
