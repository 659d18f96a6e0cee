/*
 * Starts matchmaking for a tournament: it posts the model's id, the info string and ready set to
 * false, and expects a MatchMakingModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/entry", 
		"トーナメントを指定してマッチメイキングを開始する")]
	public class Start : Api<MatchMakingModel>
	{
		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("ready", "即Ready")]
		protected bool m_ready;

		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;

		public Start(TournamentModel model, string info)
		{
			m_tournamentId = model.id;
			m_info = info;
			m_ready = false;
		}
	}
}
