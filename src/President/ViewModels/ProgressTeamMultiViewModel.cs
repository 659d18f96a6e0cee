/*
 * Builds the multiplayer team-progress panel from a finished-team result:
 * ProgressTeamMultiViewModel pairs the two teams into TeamContainerViewModel rows and formats how
 * long ago progress was last recorded, and each row compares its team's points with the opposing
 * team's. The last-progress time is captured from the session once at construction, while the
 * elapsed text is recomputed against the time provider on every read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Message;
using President.Models;
using President.Models.Apis.MultiPlay;

namespace President.ViewModels
{
    public class ProgressTeamMultiViewModel : ViewModel
    {
        private readonly FinishTeamMultiModel m_model;
        private readonly DateTime m_lastProgressAt;

        public ProgressTeamMultiViewModel(FinishTeamMultiModel model)
        {
            this.m_model = model;
            this.m_lastProgressAt = Session.current.lastProgressAt;

            this.SetDirty();
        }

        public Command OnRequestClose = () => { };

        /// <summary>
        /// Builds a new two-item list on each read: the first row shows team 0 against team 1 and
        /// the second shows team 1 against team 0, so the model must hold at least two teams.
        /// </summary>
        public IEnumerable<TeamContainerViewModel> teams
        {
            get
            {
                var teams = m_model.m_teams;

                var viewModels = new List<TeamContainerViewModel>();
                viewModels.Add(new TeamContainerViewModel(teams[0], teams[1]));
                viewModels.Add(new TeamContainerViewModel(teams[1], teams[0]));

                return viewModels;
            }
        }

        public string lastProgressAt
        {
            get { return FormatLastUpdateTime(m_lastProgressAt); }
        }

        /// <summary>
        /// Uses the Hours, Minutes and Seconds components of the span, not totals, so whole days
        /// are not shown. For 1h 5m 30s it yields "1時間5分前", for 2h 0m "2時間前", and seconds appear
        /// only when hours and minutes are both zero, as in "42秒前".
        /// </summary>
        private string FormatLastUpdateTime(DateTime time)
        {
            var timeSpan = SingletonBehaviour<TimeProvider>.Instance.GetTime() - time;
            var sb = new StringBuilder();

            if(timeSpan.Hours > 0)
            {
                sb.Append(timeSpan.Hours + "時間");
            }

            if(timeSpan.Minutes > 0)
            {
                sb.Append(timeSpan.Minutes + "分");
            }

            if(timeSpan.Hours == 0 && timeSpan.Minutes == 0)
            {
                sb.Append(timeSpan.Seconds + "秒");
            }

            sb.Append("前");

            return sb.ToString();
        }
    }

    public class TeamContainerViewModel : ViewModel
    {
        public TeamContainerViewModel(FinishTeamModel model, FinishTeamModel enemy)
        {
            m_model = model;
            m_enemy = enemy;
        }

        public int population
        {
            get { return m_model.population; }
        }

        public int coin
        {
            get { return m_model.coin; }
        }

        public int area
        {
            get { return m_model.area; }
        }

        public int populationPoint
        {
            get { return m_model.populationPoint; }
        }

        public int coinPoint
        {
            get { return m_model.coinPoint; }
        }

        public int areaPoint
        {
            get { return m_model.areaPoint; }
        }

        /// <summary>
        /// Each maximum is the sum of both teams' points, so a team with 30 against an enemy's 70
        /// shows 30 out of 100.
        /// </summary>
        public int populationPointMax
        {
            get { return m_model.populationPoint + m_enemy.populationPoint; }
        }

        public int coinPointMax
        {
            get { return m_model.coinPoint + m_enemy.coinPoint; }
        }

        public int areaPointMax
        {
            get { return m_model.areaPoint + m_enemy.areaPoint; }
        }

        public string flag
        {
            get { return string.Format(GameString.GetString(Common_msg.PVP_TEAM_RESULT_FLAG_COUNT), m_model.flag); }
        }

        public string buyUpHeadOffice
        {
            get { return m_model.buyUpHeadOffice ? GameString.GetString(Common_msg.PVP_TEAM_RESULT_BUYOUT) : GameString.GetString(Common_msg.PVP_TEAM_RESULT_NOT_BUYOUT); }
        }

        public int totalPoint
        {
            get { return m_model.totalPoint; }
        }

        private FinishTeamModel m_model;
        private FinishTeamModel m_enemy;
    }
}
