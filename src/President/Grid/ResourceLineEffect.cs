/*
 * Sets four directional line sprites from their TransmittingResult values. A sprite is hidden for
 * HAS_NO_LINE, gets the disabled material for EXIST, and gets the enabled material otherwise.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	public class ResourceLineEffect : GridEffect
	{
		[SerializeField]
		Material m_enabledMaterial;
		[SerializeField]
		Material m_disabledMaterial;
		[SerializeField]
		tk2dSprite m_ul;
		[SerializeField]
		tk2dSprite m_ur;
		[SerializeField]
		tk2dSprite m_bl;
		[SerializeField]
		tk2dSprite m_br;

		public void Set(TransmittingResult ul, TransmittingResult ur, TransmittingResult bl, TransmittingResult br)
		{
			Set(m_ul, ul);
			Set(m_ur, ur);
			Set(m_bl, bl);
			Set(m_br, br);
		}

		void Set(tk2dSprite target, TransmittingResult result)
		{
			if (result == TransmittingResult.HAS_NO_LINE) {
				target.gameObject.SetActiveWeak(false);
			}
			else {
				target.gameObject.SetActiveWeak(true);

				// Any result other than HAS_NO_LINE and EXIST is treated as enabled.
				if (result == TransmittingResult.EXIST) {
					target.renderer.sharedMaterial = m_disabledMaterial;
				}
				else {
					target.renderer.sharedMaterial = m_enabledMaterial;
				}
			}
		}
	}
}
