/*
 * Request for the periodic ranking result, whose response holds one result per company and one
 * individual result. Both response fields are marked TemporaryOptional and start out filled by
 * their initializers, so an object whose data has not been read yet still returns populated
 * values. The company dp shortcuts search the company list by definition id.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/ranking/result", "定期ランキングの結果を確認")]
    public class PeriodicPlayerRanking : Api<PeriodicPlayerRanking.ResponseModel>
    {
        public class ResponseModel
        {
            [TemporaryOptional]
            [SerializableField("companyResults", "会社毎の結果")]
            protected List<CompanyResult> m_companyResults = new List<CompanyResult> { new CompanyResult(CompanyDef.Bill, 9999999), new CompanyResult(CompanyDef.Zach, 99999999) };

            public List<CompanyResult> companyResults { get { return m_companyResults; } }

            [TemporaryOptional]
            [SerializableField("individualResult", "個人結果")]
            protected IndividualResult m_individualResult = new IndividualResult(999,99,999);

            public IndividualResult individualResult { get { return m_individualResult; } }
            /// <summary>
            /// Both shortcuts need an entry whose company id matches; otherwise FirstOrDefault
            /// yields null and reading dp from it throws a NullReferenceException.
            /// </summary>
            public long zachCompanyDp { get { return m_companyResults.FirstOrDefault(c => c.company.id == CompanyDef.Zach.id).dp; } }
            public long billCompanyDp { get { return m_companyResults.FirstOrDefault(c => c.company.id == CompanyDef.Bill.id).dp; } }

            public class CompanyResult
            {
                [SerializableField("companyId")]
                public Def<CompanyDef>.Ref company;
                [SerializableField("dp")]
                public long dp;

                /// <summary>
                /// Leaves company unset and dp at zero.
                /// </summary>
                public CompanyResult() {}
                public CompanyResult(Def<CompanyDef>.Ref company, long dp)
                {
                    this.company = company; this.dp = dp;
                }
            }
            public class IndividualResult
            {
                [SerializableField("dp")]
                public int dp;
                [SerializableField("leagueRanking", "リーグ内のランキング")]
                public int leagueRanking;
                [SerializableField("leagueRankingTotal", "リーグに含まれる人数")]
                public int leagueRankingTotal;
                [SerializableField("rewards", "報酬")]
                protected List<Reward> m_rewards;
                [SerializableField("beforeRate", "リーグ前の役職情報")]
                public RatingModel beforeRate;
                [SerializableField("afterRate", "リーグ後の役職情報")]
                public RatingModel afterRate;
                
                /// <summary>
                /// Leaves rewards null, unlike the three-argument constructor, so rewards returns
                /// null until it is filled.
                /// </summary>
                public IndividualResult(){}
                /// <summary>
                /// Fills the rewards with a coin reward of 9999999, a development point reward of
                /// 9999, and four references to one item reward for item 1 with value 9, so the
                /// list has six entries and changing that item reward changes all four. The before
                /// rating gets SetDummy(17) with 41 points and the after rating gets SetDummy(18)
                /// with 43 points.
                /// </summary>
                public IndividualResult(int dp,int ranking, int total)
                {
                    this.dp = dp;
                    this.leagueRanking = ranking;
                    this.leagueRankingTotal = total;
                    this.m_rewards = new List<Reward>();
                    var coinReward = new CoinReward();
                    coinReward.value = 9999999;
                    this.m_rewards.Add(coinReward);
                    var dpReward = new DevelopmentPointReward();
                    dpReward.value = 9999;
                    this.m_rewards.Add(dpReward);
                    var itemReward = new ItemReward();
                    itemReward.item = ItemDef.Get(1);
                    itemReward.value = 9;
                    this.m_rewards.Add(itemReward);
                    this.m_rewards.Add(itemReward);
                    this.m_rewards.Add(itemReward);
                    this.m_rewards.Add(itemReward);
                    this.beforeRate = new RatingModel();
                    this.beforeRate.SetDummy(17);
                    this.beforeRate.point = 41;
                    this.afterRate = new RatingModel();
                    this.afterRate.SetDummy(18);
                    this.afterRate.point = 43;
                }
                public List<Reward> rewards { get { return m_rewards; } }
            }

        }
    }
}
