/*
 * Wraps an account for display. The email property reads account.name on each access, and the
 * parent is passed to the base view model.
 */
using UnityEngine;

namespace President.ViewModels
{
    class GoogleAccountViewModel : ViewModel
    {
        public GoogleAccountViewModel(GoogleAccount account, ViewModel parent)
            : base(parent)
        {
            this.account = account;
        }

        public GoogleAccount account { get; private set; }

        public string email { get { return account.name; } }
    }
}
