/*
 * Parameterless request typed to return a LoginBonusModel.
 */
using UnityEngine;
using President.Models.Apis.Responses;
using President.Networking;

namespace President.Models.Apis 
{
	[EntryPoint("/users/login-bonus")]
	public class LoginBonus:Api<LoginBonusModel> 
	{}
}
