/*
 * A FIFO queue over LinkedList. On an empty queue, Dequeue throws from RemoveFirst and Peek reads
 * Value from a null First.
 */
using System.Collections.Generic;

namespace President
{
	public class BetterQueue<T> : LinkedList<T>
	{
		public BetterQueue() : base()
		{
		}

		public void Enqueue(T item)
		{
			AddLast(item);
		}

		public T Dequeue()
		{
			var result = First;
			RemoveFirst();
			return result.Value;
		}

		public T Peek()
		{
			return First.Value;
		}
	}
}
