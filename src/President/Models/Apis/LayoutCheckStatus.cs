/*
 * Parameterless request whose response is read as a LayoutCheckStatusModel.
 */
using UnityEngine;
using President.Models.Defs;
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	[EntryPoint("/user-layout/check-status")]
	public class LayoutCheckStatus : Api<LayoutCheckStatusModel>
	{	
	}
}
