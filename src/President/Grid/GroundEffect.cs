/*
 * Ground grid effect whose color property reads and writes its sprite's colour.
 */
using UnityEngine;

namespace President.Grid
{
	public class GroundEffect : GridEffect
	{
		[SerializeField]
		tk2dSprite m_sprite;

		public Color color
		{
			get
			{
				return m_sprite.color;
			}
			set
			{
				m_sprite.color = value;
			}
		}
	}
}
