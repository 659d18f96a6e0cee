/*
 * Presents the result of a team multiplayer match from a FinishTeamMultiModel: the players of the
 * left and right teams, which side won, and rank icons for each scored category and for the
 * overall result. Team sides and the winner come from FinishTeamMultiModelExtensions, and every
 * property recomputes from the model and Session.current each time it is read. When the session is
 * pseudo, the opposing side gets one of two fixed names, and VisitorContainerViewModel stops
 * marking any player as the user's own.
 */
using System.Collections.Generic;
using Core;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using System.Linq;

namespace President.ViewModels
{
    public class ResultTeamMultiViewModel : ViewModel
    {
        public Command OnOk;
        public Command OnInfo;
        Models.Apis.MultiPlay.FinishTeamMultiModel m_model;

        public ResultTeamMultiViewModel(Models.Apis.MultiPlay.FinishTeamMultiModel model)
        {
            m_model = model;
        }

        public bool isPseudo
        {
            get
            {
                return Session.current.isPseudo;
            }
        }
        public string pseudoLeftUserName
        {
            get
            {
                // Takes the first player of the left team as the name shown in pseudo mode, or an
                // empty string when that team has no players.
                var firstOrDefault = Models.Apis.MultiPlay.FinishTeamMultiModelExtensions.GetLeftTeam(m_model).players.FirstOrDefault();
                return firstOrDefault != null ? firstOrDefault.name : string.Empty;
            }
        }

        public string pseudoRightUserName
        {
            get
            {
                var companyDef = "Lucy";
                // Chooses between the two fixed names by the session user's IsBillCompany result.
                if(Session.current.user.IsBillCompany())
                {
                    companyDef = "Penny";
                }
                return companyDef != null ? companyDef : string.Empty;
            }
        }

        public IEnumerable<VisitorContainerViewModel> leftVisitors
        {
            get
            {
                // Creates new VisitorContainerViewModel objects on every read, each flagged as own
                // when the player's id matches the session user's id.
                return Models.Apis.MultiPlay.FinishTeamMultiModelExtensions.GetLeftTeam(m_model).players.Select(p => new VisitorContainerViewModel(p.passport, p.id == Session.current.user.id));
            }
        }
        public IEnumerable<VisitorContainerViewModel> rightVisitors
        {
            get
            {
                return Models.Apis.MultiPlay.FinishTeamMultiModelExtensions.GetRightTeam(m_model).players.Select(p => new VisitorContainerViewModel(p.passport, p.id == Session.current.user.id));
            }
        }
        public PassportModel currentUser
        {
            get
            {
                return Session.current.user.passport;
            }
        }
        public string currentUserName
        {
            get
            {
                return Session.current.user.name;
            }
        }
        public SpriteRepresentation officeIcon { get { return SpriteRepresentation.Building("CB_bl_THOLv1_A_01_001_L"); } }
        public bool isLeftWin { get { return Models.Apis.MultiPlay.FinishTeamMultiModelExtensions.IsLeftTeamWin(m_model); } }

        private string[] rankTable = new string[]{"F", "E", "D", "C", "B", "A"};

        private SpriteRepresentation GetRankIcon(int rank)
        {
            // Maps a numeric rank to a letter from rankTable to build the sprite name; e.g. 3
            // selects C, and values 0 to 5 run from F to A.
            return SpriteRepresentation.PvPLanguage("CB_UI_Text_PVPRank" + rankTable[rank] + "01_A_001");
        }

        public SpriteRepresentation populationRank { get { return GetRankIcon(m_model.populationRank); } }
        public SpriteRepresentation coinRank { get { return GetRankIcon(m_model.coinRank); } }
        public SpriteRepresentation areaRank { get { return GetRankIcon(m_model.areaRank); } }
        public SpriteRepresentation flagRank { get { return GetRankIcon(m_model.flagRank); } }
        public SpriteRepresentation contributionRank { get { return GetRankIcon(m_model.contributionRankRank); } }

        public SpriteRepresentation totalRank { get { return GetRankIcon(m_model.overallRank); } }


        /// <summary>
        /// The match counts as one-on-one when the left team has exactly one player; the right team
        /// is not checked.
        /// </summary>
        public bool is1on1 { get { return Models.Apis.MultiPlay.FinishTeamMultiModelExtensions.GetLeftTeam(m_model).players.Count == 1; } }

        /// <summary>
        /// Reads the same overallRank as totalRank; 5 is the last index of rankTable, the letter A.
        /// </summary>
        public bool isTotalRankS { get { return m_model.overallRank >= 5; } }
    }
}
