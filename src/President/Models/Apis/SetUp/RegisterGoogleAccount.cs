/*
 * Registers a Google account with an account, account key and password. These are the first three
 * fields the Google login posts, but this request has no device ID and no UseDefaultKey.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/create-google-account")]
    public class RegisterGoogleAccount : Api<None>
    {
        [PostParam("account")]
        protected string m_account;

        [PostParam("accountKey")]
        protected string m_accountKey;

        [PostParam("password")]
        protected string m_password;

        public RegisterGoogleAccount(string account, string accountKey, string password) {
            this.m_account = account;
            this.m_accountKey = accountKey;
            this.m_password = password;
        }
    }
}
