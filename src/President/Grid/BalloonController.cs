using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The balloons above a building; they stay hidden while anything holds the lock.
	/// </summary>
	public class BalloonController : BuildingHandler, ILockable
	{
		private Locker m_locker;

		public Locker locker
		{
			get { return m_locker ?? (m_locker = new Locker(OnLockChanged)); }
		}

		void OnLockChanged()
		{
			if (building.balloonRoot != null)
			{
				building.balloonRoot.gameObject.SetActive(!locker.isLocked);
			}
		}
	}
}
