/*
 * One login bonus entry with an amount and an icon. The text is red for negative amounts and
 * yellow otherwise, including zero.
 */
using UnityEngine;

namespace President.ViewModels
{
    class LoginBonusElementViewModel : ViewModel
    {
        public LoginBonusElementViewModel(int value, SpriteRepresentation sprite)
        {
            num = value;
            icon = sprite;
        }

        public int num { get; private set; }

        public SpriteRepresentation icon { get; private set; }

        public Color textColor {get {return num < 0 ? Color.red : Color.yellow; } }
    }
}
