/*
 * Parameterless request that fetches the room again as a MatchMakingModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/refresh", 
		"部屋の情報を再取得")]
	public class Refresh : Api<MatchMakingModel>
	{}
}
