/*
 * Parameterless request to the multi-mission defs endpoint that returns a list of
 * MiniMissionModel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[Obsolete]
	[EntryPoint("/defs/multi-mission")]
	public class MiniMission : Api<List<MiniMissionModel>>
	{
	}
}
