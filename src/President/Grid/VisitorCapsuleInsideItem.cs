using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// A reward coming out of a capsule or a surprise: its icon and amount.
	/// </summary>
	public class VisitorCapsuleInsideItem : MonoBehaviour
	{
		[SerializeField]
		private tk2dSprite m_icon;

		[SerializeField]
		private TextMesh m_count;

		public void Setup(Reward reward)
		{
			if (m_icon != null)
			{
				m_icon.SetSprite(reward.GetIcon());
			}
			if (m_count != null)
			{
				m_count.SetText("x" + reward.GetAmount(Session.current.user));
			}
		}
	}
}
