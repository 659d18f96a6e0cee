/*
 * Response of the authentication API, carrying a single string read from the uh field.
 */
using System.Security.Cryptography;
using UnityEngine;
using Facebook;

namespace President.Models
{
    /// <summary>
    /// 認証用APIに対するレスポンス
    /// </summary>
    public class AdvancedLoginResponse
    {
        [TemporaryOptional]
        [SerializableField("uh")]
        public string key;
    }
}
