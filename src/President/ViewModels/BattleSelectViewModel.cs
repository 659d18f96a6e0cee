/*
 * Holds the three choice commands for the battle type selection screen and reports whether the
 * chosen tournament is a team battle.
 */
using President.Models;

namespace President.ViewModels
{
    public class BattleSelectViewModel : BasicViewModel
    {
        public Command OnTournament = () => { };
        public Command OnCreateRoom = () => { };
        public Command OnJoinRoom = () => { };

        private TournamentModel m_model;

        public BattleSelectViewModel(TournamentModel model)
        {
            m_model = model;
        }

        public bool isTeamBattle { get { return m_model.isTeam; } }
    }
}
