/*
 * Wraps a login bonus model for display and exposes it unchanged. Private helpers build UI sprites
 * for the coin, gold and battle point icons by sprite name.
 */
using SpriteRepresentation = President.SpriteRepresentation;
using President.Models;

namespace President.ViewModels
{
    public class LoginBonusViewModel : ViewModel
    {
        private readonly LoginBonusModel loginBonus;

        public LoginBonusViewModel( LoginBonusModel loginBonus )
        {
            this.loginBonus = loginBonus;
        }

        public LoginBonusModel LoginBonusModel
        {
            get { return this.loginBonus; }
        }

        private SpriteRepresentation GetCoinIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
        }

        private SpriteRepresentation GetGoldIcon()
        {
            return SpriteRepresentation.UI( "CB_UI_Icon_Cash01_A_001" );
        }

        private SpriteRepresentation GetBattlePointIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001");
        }

        /// <summary>
        /// Starts as a no-op so the close button can invoke it without a null check.
        /// </summary>
        public Command OnClose = () => { };
    }
}
