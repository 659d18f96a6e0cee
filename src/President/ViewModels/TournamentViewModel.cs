/*
 * Read-only view of one tournament model that formats its duration and end date for display. The
 * play commands start empty and are filled by the owner, such as TournamentListViewModel.
 */
using Message;

using President.Models;

namespace President.ViewModels
{
    public class TournamentViewModel : ViewModel
    {
        private TournamentModel m_model;

        /// <summary>
        /// Starting as empty delegates lets callers invoke these with no subscriber attached.
        /// </summary>
        public Command OnPlay = delegate {};
        public Command OnPlayWithFriends = delegate {};

        public TournamentViewModel(TournamentModel model)
        {
            m_model = model;
        }

        public string name       { get { return m_model.name; } }
        public string playDuration{ get { return LanguageHelper.FormatTimeSpan(m_model.time, 3); } }
        public int    coin       { get { return m_model.coin; } }
        /// <summary>
        /// Custom specifiers give a two-digit year. Example: 2024-03-05 gives
        /// 24/3/5.
        /// </summary>
        public string deadline   { get { return m_model.endAt.ToString("yy/M/d"); } }
        public int    maxPlayers { get { return m_model.maxPlayers; } }
        public TournamentModel model { get { return m_model; } }
    }
}
