/*
 * Parameterless request that reads back the joined matchmaking as a MatchMakingModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/show", 
		"参加済みのマッチメイキングの情報を取得")]
	public class Get : Api<MatchMakingModel>
	{}
}
