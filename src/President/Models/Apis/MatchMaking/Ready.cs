using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	/// <summary>
	/// Parameterless ready notification, typed to return an UpdateModel.
	/// </summary>
	[EntryPoint("/user-matchings/ready", 
		"マッチされてもいい状態であることを通知")]
	public class Ready : Api<UpdateModel>
	{}
}
