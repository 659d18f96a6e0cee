/*
 * Holds a signed number and a sprite for a floating label; the text is red for negative values and
 * yellow otherwise, zero included.
 */
using UnityEngine;

namespace Core
{
	internal class FloatingNumberViewModel : President.ViewModels.ViewModel
	{
		public FloatingNumberViewModel( int value, President.SpriteRepresentation sprite )
		{
			num = value;
			icon = sprite;
		}

		public int num { get; private set; }

		public President.SpriteRepresentation icon { get; private set; }

		public Color textColor
		{
			get
			{
				return num < 0 ? Color.red : Color.yellow;
			}
		}
	}
}
