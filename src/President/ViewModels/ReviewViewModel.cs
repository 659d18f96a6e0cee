/*
 * Popup asking the player to rate the game, offering OK, Later and Never commands that start as
 * no-ops.
 */
using UnityEngine;

namespace President.ViewModels
{
    /// <summary>
    /// ゲーム評価を促すポップアップのViewModel
    /// </summary>
    public class ReviewViewModel : ViewModel
    {
        public Command OnOk = new Command(() => {});

        public Command OnLater = new Command(() => { });
        
        public Command OnNever = new Command(() => { });
    }
}
