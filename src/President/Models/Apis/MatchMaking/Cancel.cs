/*
 * Parameterless matchmaking cancel request, typed to return an UpdateModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/cancel", 
		"マッチメイキングをキャンセル")]
	public class Cancel : Api<UpdateModel>
	{}
}
