/*
 * Same parameters as Create, but posted to the create-team endpoint: the tournament id is taken
 * from the model, the info string is sent as given, and ready is fixed at false.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/create-team", 
		"プライベートマッチ用の部屋を作成する")]
	public class CreateTeam : Api<MatchMakingModel>
	{
		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("ready", "即Ready")]
		protected bool m_ready;

		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;

		public CreateTeam(TournamentModel model, string info)
		{
			m_tournamentId = model.id;
			m_info = info;
			m_ready = false;
		}
	}
}
