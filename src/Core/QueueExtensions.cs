/*
 * Removes in place every queue element the predicate matches, keeping the remaining elements in
 * their original order.
 */
using System;
using System.Collections.Generic;

namespace Core
{
    static class QueueExtensions
    {
        public static void Filter<T>(this Queue<T> queue, Func<T, bool> func)
        {
            if (queue.Count == 0) return;
            // Rotating exactly the starting count visits each element once, so [1,2,3,4] with an
            // even test ends as [1,3].
            var count = queue.Count;
            for (var i = 0; i < count; i++) {
                var value = queue.Dequeue ();
                if (!func (value)) {
                    queue.Enqueue (value);
                }
            }
        }
    }
}
