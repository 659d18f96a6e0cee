/*
 * A counted lock: Lock adds one and Unlock removes one, never going below zero. The handler runs
 * only when isLocked flips, that is on 0 to 1 and 1 to 0. Exceptions thrown by the handler are
 * logged and not rethrown. LockingContext releases one count of a locker at most once, and the
 * extension releases every context in a sequence.
 */
#define USE_LOGGER

using System;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace President
{
	public class Locker
	{
		private static Logger logger = new Logger("locker");

		private string m_label;
		private int m_cnt;

		/// <summary>
		/// The empty delegate lets Invoke call the handler without a null check.
		/// </summary>
		private Action m_onStateChanged = delegate
		{
		};

		public Locker()
		{
			this.m_label = "DEFAULT";
		}
		public Locker(Action handler)
		{
			this.m_label = "DEFAULT";
			this.m_onStateChanged = handler;
		}
		public event Action OnStateChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onStateChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onStateChanged -= value;
			}
		}
		public int count
		{
			get
			{
				return this.m_cnt;
			}
		}
		public bool isLocked
		{
			get
			{
				return this.m_cnt > 0;
			}
		}
		public Locker SetLabel(string label)
		{
			this.m_label = label;
			return this;
		}
		private void Invoke()
		{
			try
			{
				m_onStateChanged();
			}
			catch (Exception ex)
			{
				ExceptionDebugger.DetectUnsupportedException(ex);
				Locker.logger.Error("{0}", new object[]
				{
					ex
				});
			}
		}
		public Locker Lock()
		{
			// The state is compared before and after the step. Going from 1 to 2 therefore raises
			// nothing, while 0 to 1 does.
			bool isLocked = this.isLocked;
			this.m_cnt++;
			if (isLocked != this.isLocked)
			{
				this.Invoke();
			}
			return this;
		}
		public void Unlock()
		{
			bool isLocked = this.isLocked;
			this.m_cnt--;
			// An extra Unlock at zero leaves the count at 0 and raises no event.
			if (this.m_cnt < 0)
			{
				this.m_cnt = 0;
			}
			if (isLocked != this.isLocked)
			{
				this.Invoke();
			}
		}
	}
	public class LockingContext
	{
		private bool m_unlocked;
		private Locker m_locker;

		/// <summary>
		/// The constructor does not lock. The caller is expected to have locked already, and Unlock
		/// gives back one count.
		/// </summary>
		public LockingContext(Locker locker)
		{
			this.m_locker = locker;
		}
		public void Unlock()
		{
			if (this.m_unlocked)
			{
				return;
			}
			this.m_locker.Unlock();
			this.m_unlocked = true;
		}
	}
}
namespace Core
{
	static class LockingContextExtensions
	{
		public static void Unlock(this IEnumerable<President.LockingContext> contexts)
		{
			foreach (var context in contexts)
			{
				context.Unlock();
			}
		}
	}
}
