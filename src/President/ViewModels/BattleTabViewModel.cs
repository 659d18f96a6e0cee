/*
 * View model for one tournament tab in the battle list. It formats the tournament's summary fields
 * for display and exposes play and info commands, which start as empty delegates. It is created
 * under a parent view model.
 */
using System;
using President.Models;
using UnityEngine;

namespace President.ViewModels
{
    public class BattleTabViewModel : ViewModel
    {
        public Command OnPlay = () => { };
        public Command OnInfo = () => { };

        public BattleTabViewModel(TournamentModel model, ViewModel parent) : base(parent)
        {
            m_model = model;
        }

        TournamentModel m_model;
        public TournamentModel model { get { return m_model; } }

        public string name { get { return m_model.name; } }
        public bool isNew { get { return false; } }
        /// <summary>
        /// Appends the localized people suffix to the player count, so 4 players shows as "4"
        /// followed by that suffix.
        /// </summary>
        public string people { get { return m_model.maxPlayers + GameString.GetString(Message.Common_msg.PEOPLE); } }
        public string timelimit { get { return LanguageHelper.FormatTimeSpan(m_model.time, 3); } }
        public bool isPlaylimit { get { return m_model.endAt != default(DateTime); } }
        /// <summary>
        /// This is only meaningful when isPlaylimit is true. Otherwise endAt is default(DateTime).
        /// </summary>
        public string playlimit { get { return LanguageHelper.FormatDateTime(m_model.endAt); } }
        public int coin { get { return m_model.coin; } }

        public SpriteRepresentation image { get { return SpriteRepresentation.Common(m_model.fileName); } }

        /// <summary>
        /// Any tournament with a non-null instruction key is treated as a tutorial, including one
        /// with an empty key.
        /// </summary>
        public bool isTutorial { get { return m_model.instructionKey != null; } }
    }
}
