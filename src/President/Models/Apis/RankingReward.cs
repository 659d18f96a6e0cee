/*
 * Request for the ranking reward tables: individual rewards and rewards for the winning and the
 * losing team, each given as a list of rank bands.
 */
using System.Collections.Generic;
using President.Models;
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/ranking/reward")]
    public class RankingReward : Api<RankingReward.Response>
    {
        public class Response
        {
            [SerializableField("individualRewards")]
            public List<RankingRewardModel> indivisualRewards;

            [SerializableField("winTeamRewards")]
            public List<RankingRewardModel> winTeamRewards;

            [SerializableField("loseTeamRewards")]
            public List<RankingRewardModel> loseTeamRewards;
        }

        /// <summary>
        /// One rank band pairing a minRank and a maxRank, stored as XorInt, with the rewards for
        /// that band.
        /// </summary>
        public class RankingRewardModel
        {
            [SerializableField("minRank")]
            public XorInt minRank;

            [SerializableField("maxRank")]
            public XorInt maxRank;

            [SerializableField("rewards")]
            public List<Reward> rewards;
        }
    }
}
