/*
 * Posts a push notification device token and reads the response as a plain string.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
	[EntryPoint("/pushnotification/device/post")]
	public class RegisterPushToken : Api<string>
	{
		[PostParam("token")]
		protected string m_token;
		
		public RegisterPushToken(string token)
		{
			m_token = token;
		}
	}
}
