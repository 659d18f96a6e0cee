/*
 * Google variant of the login request. It posts account, account key, password and device ID, is
 * marked UseDefaultKey, and reads the same AdvancedLoginResponse as the email and Facebook logins.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/auth-google")]
    [UseDefaultKey]
    public class AdvancedLoginGoogle : Api<AdvancedLoginResponse>
    {
        [PostParam("account")]
        protected string m_account;

        [PostParam("accountKey")]
        protected string m_accountKey;

        [PostParam("password")]
        protected string m_password;

        [PostParam("deviceId")]
        protected string m_deviceId;

        /// <summary>
        /// The parameter order matches the posted keys: account, accountKey, password, deviceId.
        /// </summary>
        public AdvancedLoginGoogle(string account, string accountKey, string password, string deviceId) {
            this.m_account = account;
            this.m_accountKey = accountKey;
            this.m_password = password;
            this.m_deviceId = deviceId;
        }
    }
}
