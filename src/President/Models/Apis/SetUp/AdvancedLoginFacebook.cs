/*
 * Logs in by account ID and device ID against the Facebook auth path. Like the other logins, it is
 * marked UseDefaultKey and returns an AdvancedLoginResponse.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/auth-facebook")]
    [UseDefaultKey]
    public class AdvancedLoginFacebook : Api<AdvancedLoginResponse>
    {
        [PostParam("accountId")]
        protected string m_accountId;

        [PostParam("deviceId")]
        protected string m_deviceId;

        public AdvancedLoginFacebook(string accountId, string deviceId) {
            this.m_accountId = accountId;
            this.m_deviceId = deviceId;
        }
    }
}
