/*
 * Posts the tournament id and a Deck, and is typed to receive a plain string in response.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MatchMaking 
{
	[EntryPoint("/user-matchings/setup", 
		"マルチリージョンに中継すべき情報を取得する")]
	public class Setup : Api<string>
	{
		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("deck", "デッキ")]
		protected Deck m_deck;

		public Setup(TournamentModel model, Deck deck)
		{
			m_tournamentId = model.id;
			m_deck = deck;
		}
	}
}
