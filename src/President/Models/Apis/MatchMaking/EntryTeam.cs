/*
 * Posts one multi id to the entry-team endpoint and is typed to return None.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/entry-team", 
		"チームマッチングをランダムマッチに遷移")]
	public class EntryTeam : Api<None>
	{
		[PostParam("multiId")]
		protected int m_multiId;

		public EntryTeam(int multiId)
		{
			m_multiId = multiId;
		}
	}
}
