/*
 * Registers a Facebook account by posting only its account ID. Unlike the Facebook login, it sends
 * no device ID.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/create-facebook-account")]
    public class RegisterFacebookAccount : Api<None>
    {
        [PostParam("accountId")]
        protected string m_accountId;

        public RegisterFacebookAccount(string accountId) {
            this.m_accountId = accountId;
        }
    }
}
