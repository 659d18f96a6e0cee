/*
 * Parameterless request that returns the user's missions as a List of MissionModel.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis 
{
	[EntryPoint("/user-missions/index")]
	public class MissionList : Api<List<MissionModel>>
	{}
}
