/*
 * Login request that sends a device id and a flag telling whether this is a repeat login.
 */
using UnityEngine;
using President.Models.Apis.Responses;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/users/login")]
	public class Login : Api<SingleLoginModel>
	{
		[PostParam("d")]
		protected string m_deviceId;

		[PostParam("isNotFirstLogin")]
		protected bool m_isNotFirstLogin;

		public Login() {}

		public Login(string deviceId, bool isFirstLogin)
		{
			m_deviceId = deviceId;
			// The parameter is negated, so passing isFirstLogin true posts isNotFirstLogin false.
			m_isNotFirstLogin = !isFirstLogin;
		}
	}
}
