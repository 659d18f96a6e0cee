/*
 * Joins an existing room for a tournament by its number. It posts the tournament id read from the
 * model, the room number kept as a string, the info string, and ready set to false.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/input", 
		"プライベートマッチに参加する")]
	public class Join : Api<MatchMakingModel>
	{
		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("partyNumber", "部屋の番号")]
		protected string m_partyNumber;

		[PostParam("ready", "即Ready")]
		protected bool m_ready;

		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;

		public Join(TournamentModel model, string partyNumber, string info)
		{
			m_tournamentId = model.id;
			m_partyNumber = partyNumber;
			m_info = info;
			m_ready = false;
		}
	}
}
