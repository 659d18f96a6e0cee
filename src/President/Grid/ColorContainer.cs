using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The colour one IColorProvider gives a building: a colour to multiply with, white to add and
	/// grey to blend. A disabled container gives the neutral values. Each change is told through
	/// OnChange.
	/// </summary>
	public class ColorContainer
	{
		private Color m_mulColor = Color.white;
		private float m_whiteAdd;
		private float m_gray;
		private bool m_enabled = true;

		public event Action<ColorContainer> OnChange = x => { };

		public Color mulColor
		{
			get { return m_enabled ? m_mulColor : Color.white; }
			set { m_mulColor = value; OnChange(this); }
		}

		public float whiteAdd
		{
			get { return m_enabled ? m_whiteAdd : 0f; }
			set { m_whiteAdd = value; OnChange(this); }
		}

		public float gray
		{
			get { return m_enabled ? m_gray : 0f; }
			set { m_gray = value; OnChange(this); }
		}

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; OnChange(this); }
		}
	}

	/// <summary>
	/// White added to and grey blended into a sprite's colour.
	/// </summary>
	public struct ColorEffect
	{
		public readonly float whiteAdd;
		public readonly float gray;

		public ColorEffect(float whiteAdd, float gray)
		{
			this.whiteAdd = whiteAdd;
			this.gray = gray;
		}
	}
}
