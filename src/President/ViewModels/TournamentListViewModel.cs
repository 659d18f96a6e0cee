/*
 * Wraps each tournament model in its own view model. A play request on any item becomes a
 * list-level forward command, and the list remembers which tournament asked.
 */
using System.Linq;
using System.Collections.Generic;

using President.Models;

namespace President.ViewModels
{
    public class TournamentListViewModel : BasicViewModel
    {
        public Command OnForward = delegate {};
        public Command OnForwardWithFriends = delegate {};

        public TournamentListViewModel(List<TournamentModel> list)
        {
            // An empty input list gives an empty tournaments list.
            tournaments = list.Select(x => new TournamentViewModel(x)).ToList();
            foreach (var tournament in tournaments)
            {
                tournament.OnPlay += () => {
                    // The selection is stored before OnForward fires, so listeners can read
                    // selectedTournament inside the command.
                    selectedTournament = tournament;
                    OnForward();
                };

                tournament.OnPlayWithFriends += () =>
                {
                    selectedTournament = tournament;
                    OnForwardWithFriends();
                };
            }
        }

        public List<TournamentViewModel> tournaments {get; private set;}

        public TournamentViewModel selectedTournament {get; private set;}
    }
}
