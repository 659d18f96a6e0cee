/*
 * Posts the current password, a new password and its confirmation, with no response data.
 * ChangePasswordGoogle reuses these fields under another path.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/change-pass-bcity")]
    public class ChangePassword : Api<None>
    {
        [PostParam("currentPassword")]
        protected string m_currentPassword;

        [PostParam("newPassword")]
        protected string m_newPassword;

        [PostParam("newPasswordConfirm")]
        protected string m_newPasswordConfirm;

        /// <summary>
        /// Nothing in this class compares the new password with its confirmation; both are posted
        /// as given.
        /// </summary>
        public ChangePassword(string current, string newPassword, string newConfirm) {
            this.m_currentPassword = current;
            this.m_newPassword = newPassword;
            this.m_newPasswordConfirm = newConfirm;
        }
    }
}
