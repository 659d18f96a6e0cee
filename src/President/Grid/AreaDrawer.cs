/*
 * Outlines areas with pooled grid effects of type T taken from GridFacade. SetAreas drops the
 * previous effects, then places one effect on each cell that has at least one neighbouring cell
 * outside the area. Colour, reverse and active settings are stored, so effects made by a later
 * SetAreas match the last values set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Draws the edges of areas with grid effects of type T: one effect on each cell that has a
	/// side on the area's border, turned to the sides that border it.
	/// </summary>
	public class AreaDrawer<T> : IDisposable where T : GridEffect
	{
		private readonly GridEffects.Type m_type;
		private readonly List<T> m_effects = new List<T>();
		private Color m_color = Color.white;
		private bool m_reverse;
		private bool m_active = true;

		public AreaDrawer(GridEffects.Type type)
		{
			m_type = type;
		}

		public void SetAreas(IEnumerable<IArea> areas)
		{
			Clear();
			var effects = GridFacade.Instance.effects;
			foreach (var area in areas)
			{
				foreach (var pos in area)
				{
					var rot = GridEffect.Rotation.NONE;
					// Each missing neighbour adds a flag. The last cell of a one-row strip running
					// along x lacks its +x, +y and -y neighbours, so it gets X_PLUS | Y_PLUS |
					// Y_MINUS; inner cells get NONE and are skipped.
					if (!area.Contains(pos + new Vector2(1, 0))) rot |= GridEffect.Rotation.X_PLUS;
					if (!area.Contains(pos + new Vector2(0, 1))) rot |= GridEffect.Rotation.Y_PLUS;
					if (!area.Contains(pos + new Vector2(-1, 0))) rot |= GridEffect.Rotation.X_MINUS;
					if (!area.Contains(pos + new Vector2(0, -1))) rot |= GridEffect.Rotation.Y_MINUS;
					if (rot == GridEffect.Rotation.NONE) continue;
					var effect = effects.Acquire<T>(m_type);
					effect.Set(pos, rot);
					effect.SetColor(m_color);
					effect.SetReverse(m_reverse);
					effect.gameObject.SetActive(m_active);
					m_effects.Add(effect);
				}
			}
		}

		public void SetColor(Color color)
		{
			m_color = color;
			m_effects.ForEach(x => x.SetColor(color));
		}

		public void SetReverse(bool reverse)
		{
			m_reverse = reverse;
			m_effects.ForEach(x => x.SetReverse(reverse));
		}

		public void SetActive(bool active)
		{
			m_active = active;
			// Unity makes destroyed effects compare as false, so they are skipped.
			m_effects.Where(x => x).ToList().ForEach(x => x.gameObject.SetActive(active));
		}

		void Clear()
		{
			var facade = GridFacade.Instance;
			foreach (var effect in m_effects.Where(x => x))
			{
				// Effects go back through the facade's pool while a facade exists; otherwise each
				// effect discards itself.
				if (facade != null) facade.effects.Discard(effect);
				else effect.Discard();
			}
			m_effects.Clear();
		}

		public void Dispose()
		{
			Clear();
		}
	}
}
