/*
 * Exposes only a close command, whose default handler does nothing.
 */
using President.Models;

namespace President.ViewModels
{
    public class SocialViewModel : ViewModel
    {
        public Command OnClose = () =>
        {
            // 何も処理しない
        };

        public SocialViewModel(UserModel user)
        {

        }
    }
}
