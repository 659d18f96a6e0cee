/*
 * View model for the tournament reward information screen. It exposes the same tournament summary
 * fields as the preview, plus the normal rewards and the friend-match rewards. Each reward list is
 * grouped into one BattleRewardEachRankViewModel per rank. The queries are lazy and are rebuilt on
 * every property read.
 */
using System.Linq;

using President.Models;

namespace President.ViewModels
{
public class BattleRewardInfoViewModel : BasicViewModel
{
    public Command OnFoward = () => { };

    private TournamentModel m_model;
    private UserModel m_user;

    public BattleRewardInfoViewModel(TournamentModel model, UserModel user)
    {
        m_model = model;
        m_user = user;
    }

    public TournamentModel model
    {
        get { return m_model; }
    }

    public UserModel user { get { return m_user; } }

    public string name { get { return m_model.name; } }
    public int people { get { return m_model.maxPlayers; } }
    public string timelimit { get { return LanguageHelper.FormatTimeSpan(m_model.time, 3); } }
    public bool isPlaylimit { get { return m_model.endAt != default(System.DateTime); } }
    public System.DateTime playlimit { get { return m_model.endAt; } }
    public int coin { get { return m_model.coin; } }

    public SpriteRepresentation image { get { return SpriteRepresentation.Common(m_model.fileName); } }

    public bool isTeamBattle { get { return m_model.isTeam; } }
    /// <summary>
    /// Groups reward entries by rank and sorts the groups by ascending rank. For example, entries
    /// with ranks 2, 1, 1 become a rank 1 group holding two entries, then a rank 2 group. A rank
    /// with no entries produces no group.
    /// </summary>
    public System.Collections.Generic.IEnumerable<BattleRewardEachRankViewModel> rewards
    {
        get
        {
            return
                m_model.rewards
                .GroupBy((r) => r.rank)
                .OrderBy((g) => g.Key)
                .Select(g => new BattleRewardEachRankViewModel(g, m_user));
        }
    }

    /// <summary>
    /// Applies the same grouping and rank ordering to the friend-match reward list. That list is
    /// separate from the normal one.
    /// </summary>
    public System.Collections.Generic.IEnumerable<BattleRewardEachRankViewModel> friendMatchRewards
    {
        get
        {
            return
                m_model.friendMatchRewards
                .GroupBy((r) => r.rank)
                .OrderBy((g) => g.Key)
                .Select(g => new BattleRewardEachRankViewModel(g, m_user));
        }
    }
}
}
