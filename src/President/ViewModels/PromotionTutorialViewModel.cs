/*
 * Supplies the promotion tutorial dialog with the current session user's passport and name, read
 * on each access, plus an OK command.
 */
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// 昇進チュートリアルダイアログビューモデル
    /// </summary>
    public class PromotionTutorialViewModel : ViewModel
    {
        public Command OnOk;

        public PassportModel currentUser
        {
            get { return Session.current.user.passport; }
        }

        public string currentUserName
        {
            get { return Session.current.user.name; }
        }
    }
}
