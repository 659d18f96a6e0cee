/*
 * Exposes one periodic ranking result to a view as bindable values: the two company DP totals and
 * their gauge shares, the user's league placement, rewards and rating change. Every value is
 * computed on read from the response model and the current session user. The rating change is
 * split into a before gauge and an after gauge, whose start, end and remaining values are clamped
 * against the rating defs' upPoint and downPoint. Two commands move animationState between its
 * enum stages, and each change marks the model dirty.
 */
namespace President.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using President.Models;
    using President.Models.Apis;
    using static President.Models.Apis.PeriodicPlayerRanking;
    using President.Models.Defs;

    public class PeriodicPlayerRankingViewModel : ViewModel
    {
        /// <summary>
        /// Stages of the result animation, stored in animationState as their int values.
        /// </summary>
        public enum AnimationState
        {
            IDLE,
            INDIVIDUAL,
            RANK_UP,
        }

        private readonly ResponseModel m_model;

        public Command GoToIndividualResult;
        public Command GoToRankUp;
        public Command OnOk;

        /// <summary>
        /// Starts at 0, which is IDLE, until one of the commands is invoked.
        /// </summary>
        private int m_animationState;

        public PeriodicPlayerRankingViewModel(ResponseModel model)
        {
            m_model = model;

            // These lambdas are the only writers of animationState, since its setter is private.
            GoToIndividualResult += () => { animationState = (int)AnimationState.INDIVIDUAL; };
            GoToRankUp += () => { animationState = (int)AnimationState.RANK_UP; };
        }

        public int animationState
        {
            get { return m_animationState; }
            private set
            {
                m_animationState = value;
                // Marks the model dirty after every assignment so views rebind, even when the
                // value is unchanged.
                SetDirty();
            }
        }

        /// <summary>
        /// Compares the rating defs rather than the points: 1 when the after def has a higher
        /// upPoint, else 2 when it has a lower downPoint, else 0. For example, before upPoint 100
        /// and after upPoint 200 gives 1. The upPoint test runs first, so it wins when both differ.
        /// </summary>
        public int promotionState
        {
            get
            {
                var beforePromotion = m_model.individualResult.beforeRate.def;
                var afterPromotion = m_model.individualResult.afterRate.def;
                if (beforePromotion.upPoint < afterPromotion.upPoint)
                {
                    return 1;
                }
                if (beforePromotion.downPoint > afterPromotion.downPoint)
                {
                    return 2;
                }
                return 0;
            }
        }
        public float gaugeMin { get { return 0; } }
        public float gaugeMax { get { return 1; } }
        public float zachGauge
        {
            // Share of the combined DP, within gaugeMin and gaugeMax: 300 and 100 give 0.75 here
            // and 0.25 for billGauge. If both totals are 0, the float division yields NaN.
            get { return (float)m_model.zachCompanyDp / (float)(m_model.zachCompanyDp + m_model.billCompanyDp); }
        }
        public float billGauge
        {
            get { return (float)m_model.billCompanyDp / (float)(m_model.zachCompanyDp + m_model.billCompanyDp); }
        }
        public long zachDp { get { return m_model.zachCompanyDp; } }
        public long billDp { get { return m_model.billCompanyDp; } }
        /// <summary>
        /// A tie counts as not a win.
        /// </summary>
        public bool isZachWin { get { return m_model.zachCompanyDp > m_model.billCompanyDp; } }


        public IEnumerable<BattleRewardViewModel> rewards
        {
            get
            {
                // Select is deferred, so each enumeration builds new view models. Take caps the
                // result at six, while hasAnyReward looks at the full list.
                return m_model.individualResult.rewards.Select(r => new BattleRewardViewModel(r, Session.current.user)).Take(6);
            }
        }
        public bool hasAnyReward { get { return IEnumerableExtensions.Any(m_model.individualResult.rewards); } }
        public SpriteRepresentation myCompanyLogo { get { return SpriteRepresentation.Common(Session.current.user.company.logoIcon); } }
        public SpriteRepresentation beforeRateIcon { get { return m_model.individualResult.beforeRate.GetIcon(); } }
        public SpriteRepresentation afterRateIcon { get { return m_model.individualResult.afterRate.GetIcon(); } }
        public string userName { get { return Session.current.user.name; } }
        public PassportModel currentUser { get { return Session.current.user.passport; } }

        /// <summary>
        /// ランクdp増減
        /// </summary>
        public int userDp { get { return m_model.individualResult.dp; } }

        /// <summary>
        /// 自分のランク
        /// </summary>
        public string userRank { get { return m_model.individualResult.leagueRanking + LanguageHelper.GetNumberSuffix(m_model.individualResult.leagueRanking); } }

        /// <summary>
        /// リーグ順位の総数
        /// </summary>
        public string leagueTotalRank { get { return m_model.individualResult.leagueRankingTotal.ToString(); } }

        /// <summary>
        /// ランクのbefore ratingValue
        /// </summary>
        public float beforeFromPoint { get { return m_model.individualResult.beforeRate.point; } }
        /// <summary>
        /// End of the before gauge. On a gain, the after point is capped at the before rank's
        /// upPoint, so before 80, after 130 and upPoint 100 give 100. Otherwise it is floored at
        /// downPoint, so after 30 with downPoint 50 gives 50.
        /// </summary>
        public float beforeToPoint
        {
            get
            {
                if (isPromotion)
                {
                    return System.Math.Min(m_model.individualResult.afterRate.point, beforePointMax);
                }
                else
                {
                    return System.Math.Max(m_model.individualResult.afterRate.point, downPoint);
                }
            }
        }

        /// <summary>
        /// ランクのbeforeポイントの最大
        /// </summary>
        public float beforePointMax { get { return m_model.individualResult.beforeRate.def.upPoint; } }

        /// <summary>
        /// ランクのbeforeスコアの残り
        /// </summary>
        public float beforeFromRemain { get { return System.Math.Max(m_model.individualResult.beforeRate.def.upPoint - beforeFromPoint, 0); } }
        /// <summary>
        /// Remaining to the before rank's upPoint at the gauge end, never negative. It is 0
        /// whenever beforeToPoint was capped on a gain.
        /// </summary>
        public float beforeToRemain { get { return System.Math.Max(m_model.individualResult.beforeRate.def.upPoint - beforeToPoint, 0); } }

        /// <summary>
        /// ランクのafter ratingValue
        /// </summary>
        public float afterFromPoint { get { return m_model.individualResult.beforeRate.def.upPoint; } }
        public float afterToPoint { get { return m_model.individualResult.afterRate.point; } }

        /// <summary>
        /// ランクのafterポイントの最大
        /// </summary>
        public float afterPointMax { get { return m_model.individualResult.afterRate.def.upPoint; } }
        /// <summary>
        /// ランクのafterスコアの残り
        /// </summary>
        public float afterFromRemain { get { return System.Math.Max(m_model.individualResult.afterRate.def.upPoint - afterFromPoint, 0); } }
        /// <summary>
        /// For example, after upPoint 200 and after point 130 leave 70.
        /// </summary>
        public float afterToRemain { get { return System.Math.Max(m_model.individualResult.afterRate.def.upPoint - afterToPoint, 0); } }
        public string beforeRatingName { get { return m_model.individualResult.beforeRate.def.name; } }
        public string afterRatingName { get { return m_model.individualResult.afterRate.def.name; } }

        /// <summary>
        /// Compares raw points only, unlike promotionState, which compares the defs.
        /// </summary>
        public bool isPromotion { get { return m_model.individualResult.beforeRate.point < m_model.individualResult.afterRate.point; } }

        /// <summary>
        /// Reads downPoint from the RatingDef whose id is one below the before rank's def. When no
        /// def is returned, for example below the lowest id, it falls back to 0.
        /// </summary>
        public int downPoint
        {
            get
            {
                var hoge = Def<RatingDef>.SafeGet(m_model.individualResult.beforeRate.def.id - 1);

                return hoge == null ? 0 : hoge.downPoint;
            }
        }
    }
}
