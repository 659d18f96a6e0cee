/*
 * Sends an email, password and device ID to the auth path and reads an AdvancedLoginResponse. It
 * is marked UseDefaultKey, like the Facebook and Google logins.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/auth-bcity")]
    [UseDefaultKey]
    public class AdvancedLogin : Api<AdvancedLoginResponse>
    {
        [PostParam("email")]
        protected string m_email;

        [PostParam("password")]
        protected string m_password;

        [PostParam("deviceId")]
        protected string m_deviceId;

        /// <summary>
        /// All three values are stored as given, with no check here for empty or null strings.
        /// </summary>
        public AdvancedLogin(string email, string password, string deviceId) {
            m_email = email;
            m_password = password;
            m_deviceId = deviceId;
        }
    }
}
