using UnityEngine;

namespace President
{
	/// <summary>
	/// The "connecting" mark shown while a request is out. Acquire and Release are counted; the
	/// first Acquire shows the fade's connecting screen and the last Release hides it. Apply sets
	/// the mark's own visibility (0 while the fade's loading screen stands in for it).
	/// </summary>
	public class ConnectingView : SingletonBehaviour<ConnectingView>
	{
		private int m_count;

		public void Acquire()
		{
			if (m_count++ == 0)
			{
				SingletonBehaviour<Fade>.Instance.VisibleConnectingLock.Lock();
			}
		}

		public void Release()
		{
			if (m_count > 0 && --m_count == 0)
			{
				SingletonBehaviour<Fade>.Instance.VisibleConnectingLock.Unlock();
			}
		}

		public void Apply(float alpha)
		{
			foreach (var renderer in GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = alpha > 0f;
			}
		}
	}
}
