/*
 * Holds a signed count with its icon and base color for a badge, and uses red text whenever the
 * count is negative.
 */
using UnityEngine;
using President;
using President.ViewModels;

namespace Core
{
    class BadgeViewModel : ViewModel
    {
        public BadgeViewModel(int value, SpriteRepresentation sprite, Color baseColor)
        {
            num = value;
            icon = sprite;
            this.baseColor = baseColor;
        }

        public int num { get; private set; }
        public SpriteRepresentation icon { get; private set; }
        public Color baseColor { get; private set; }

        public Color textColor
        {
            get
            {
                // For example, num -3 gives red, while num 0 or 5 gives baseColor.
                return num < 0 ? Color.red : baseColor;
            }
        }
    }
}
