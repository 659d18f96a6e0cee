/*
 * Keeps one hunting target on the building and reports each outcome as an event. A touch counts as
 * a catch only when the target's currentCount equals maxCount. Otherwise, including when no target
 * is set, HUNTING_AWAY is emitted. Either way the target is cleared, so a target is touched at
 * most once.
 */
namespace President.Models
{
	using UnityEngine;

	partial class BuildingModel
	{
		private HuntingModel m_hunting;

		public HuntingModel hunting {
			get {
				return m_hunting;
			}
		}

		/// <summary>
		/// 対象を設定
		/// </summary>
		/// <param name="hunting">Hunting.</param>
		public void SetHuntingTarget(HuntingModel hunting) {
			m_hunting = hunting;
			Emit(EventType.HUNTING_SET, m_hunting);
		}

		/// <summary>
		/// 対象をタッチ　応答しれくれないこともあり得るので。
		/// </summary>
		public void TouchHuntingTarget() {
			if (m_hunting != null && m_hunting.currentCount == m_hunting.maxCount) {
				Emit(EventType.HUNTING_CATCH, m_hunting);
			}else{
				Emit(EventType.HUNTING_AWAY, m_hunting);
			}
			m_hunting = null;
		}

		/// <summary>
		/// 対象を探索する。
		/// </summary>
		public void SearchHuntingTarget(UserModel searchUser)
		{
			this.Emit(EventType.HUNTING_TAP, searchUser);
		}
	}
}
