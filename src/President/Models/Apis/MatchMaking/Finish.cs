/*
 * Parameterless request to the start endpoint, typed to return Empty.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/start", 
		"現在集まっている人でゲームを開始する")]
	public class Finish : Api<Empty>
	{}
}
