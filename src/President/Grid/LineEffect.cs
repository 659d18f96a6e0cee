/*
 * Line effect that shows one corner sprite for each direction present in the rotation.
 */
using UnityEngine;

namespace President.Grid
{
	public class LineEffect : GridEffect
	{
		public enum Type
		{
			NORMAL,
			DOTTED
		}

		[SerializeField]
		tk2dSprite m_ul;
		[SerializeField]
		tk2dSprite m_ur;
		[SerializeField]
		tk2dSprite m_bl;
		[SerializeField]
		tk2dSprite m_br;

		protected override void SetRotation (Rotation rot)
		{
			// Rotation is tested as bit flags. Each corner is active when its bit is set, so a
			// combined value shows several corners.
			m_ul.gameObject.SetActive((rot & Rotation.Y_MINUS)	> 0);
			m_ur.gameObject.SetActive((rot & Rotation.X_PLUS)	> 0);
			m_bl.gameObject.SetActive((rot & Rotation.X_MINUS)	> 0);
			m_br.gameObject.SetActive((rot & Rotation.Y_PLUS)	> 0);
		}
	}
}
