/*
 * Reuses the three posted fields and the constructor of ChangePassword, changing only the
 * EntryPoint path.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
	/// <summary>
    /// パス変更（グーグルアカウント）
    /// </summary>
    [EntryPoint("/registers/change-pass-google")]
    public class ChangePasswordGoogle : ChangePassword
    {
        public ChangePasswordGoogle(string current, string newPassword, string newConfirm)
            : base(current, newPassword, newConfirm) { }
    }

}
