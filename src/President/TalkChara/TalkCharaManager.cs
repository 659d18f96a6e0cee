/*
 * Keeps the registered talk characters under its own transform. In LateUpdate it places each live,
 * managed character in front of its camera, using the character's stored position, scale and
 * facing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.TalkChara
{
	public class TalkCharaManager : SingletonBehaviour<TalkCharaManager>
	{
		List<Character> m_characters = new List<Character>();

		public void Add(Character character)
		{
			character.transform.parent = transform;
			m_characters.Add(character);
		}

		public void Remove(Character character)
		{
			m_characters.Remove(character);
		}

		void LateUpdate()
		{
			foreach (var chara in m_characters)
			{
				if (!chara) { continue; }
				if (!chara.IsManagedPosition) { continue; }

				var depth = (camera.nearClipPlane + camera.farClipPlane) * 0.5f;
				// Maps position from the -1..1 range to viewport 0..1 at mid-depth between the
				// clip planes, so (0,0) is the screen centre and (1,-1) the bottom-right corner.
				var screenPos = new Vector3(chara.position.x * 0.5f + 0.5f, chara.position.y * 0.5f + 0.5f, depth);
				chara.transform.position = camera.ViewportToWorldPoint(screenPos);
				chara.transform.localScale = Vector3.one * chara.scale;
				chara.ApplyDirection();
			}
		}
	}
}
