/*
 * Request for the tournament list endpoint; it posts no parameters and expects a list of
 * TournamentModel.
 */
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.Tournament
{
    [EntryPoint("/multis/index", "開催中のトーナメント一覧を取得")]
    public class List : Api<List<TournamentModel>>
    {
        public List()
        {
        }
    }
}
