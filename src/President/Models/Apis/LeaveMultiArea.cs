/*
 * Parameterless leave request whose response holds only a public UserModel field.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/user-multi-areas/leave")]
	public class LeaveMultiArea : Api<LeaveUserModel>
	{
	}

	public class LeaveUserModel
	{
		public UserModel user;
	}
}
