using System.Collections.Generic;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The balloons above a building; they stay hidden while anything holds the lock. Of the
	/// balloons added, only the one of highest priority shows (the earliest added among equals).
	/// </summary>
	public class BalloonController : BuildingHandler, ILockable
	{
		private Locker m_locker;

		public Locker locker
		{
			get { return m_locker ?? (m_locker = new Locker(OnLockChanged)); }
		}

		private readonly List<KeyValuePair<PrefabHolder, int>> m_balloons = new List<KeyValuePair<PrefabHolder, int>>();

		/// <summary>
		/// Adding a balloon that is already there does nothing.
		/// </summary>
		public void AddBalloon(PrefabHolder holder, int priority)
		{
			if (m_balloons.Exists(x => x.Key == holder))
			{
				return;
			}
			m_balloons.Add(new KeyValuePair<PrefabHolder, int>(holder, priority));
			RefreshBalloons();
		}

		public void RemoveBalloon(PrefabHolder holder)
		{
			m_balloons.RemoveAll(x => x.Key == holder);
			holder.SafeSetActive(false);
			RefreshBalloons();
		}

		void RefreshBalloons()
		{
			PrefabHolder shown = null;
			var best = int.MinValue;
			foreach (var balloon in m_balloons)
			{
				if (balloon.Value > best)
				{
					best = balloon.Value;
					shown = balloon.Key;
				}
			}
			// The hidden ones are put away first, so the shown one is never beside another.
			foreach (var balloon in m_balloons)
			{
				if (balloon.Key != shown)
				{
					balloon.Key.SetActive(false);
				}
			}
			if (shown != null)
			{
				shown.SetActive(true);
			}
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
