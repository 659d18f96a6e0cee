/*
 * Shows the deck screen after fetching cost limits from the server. Entry sends the distinct field
 * hashes of all the login user's decks, with retry. On success a deck view model is built from the
 * limits and bound to the deck panel; on error the state moves to matching. Accepting or closing
 * through the view model hides the panel and enters the matching state.
 */
using System.Linq;
using President.Binders;
using President.Grid;
using President.Models;
using President.Networking;
using President.ViewModels;

namespace President.App.MainStates
{
    public class DeckState : PlayingState
    {
        BasicPanel m_panel;
        DeckViewModel m_viewModel;

        protected override void EnterImpl()
        {
        	// Example: decks with fields [a, b] and [b, c] give the list [a, b, c].
        	var hashList = facade.loginUser.decks.SelectMany(d => d.fields).Distinct().ToList();
            var api = new Models.Apis.DeckCostLimit() {
                m_hashList = hashList
            };
            WithNetwork(api.RequestWithRetry((e, limit) =>
            {
                if(!e.hasError)
                {
                    m_viewModel = new DeckViewModel(facade.loginUser, limit.deckCostLimit, limit.otherAreaBuildings, limit.stockBuildings);
                    m_basePanel = m_panel = gameUI.ShowDeck();
                    m_panel.GetComponent<BindingContext>().SetViewModel(m_viewModel);
                    m_viewModel.OnClose += Close;
                    m_viewModel.OnAcceptEnd += OnAccept;
                    panels.Manage(m_basePanel);
                }
                else
                {
                    Enter<MatchingState>();
                }
            }));
        }
        
        void OnAccept()
        {
            Close();
        }

        public override void OnBack()
        {
            // m_viewModel stays null until the request succeeds, so back does nothing while the
            // request is pending or after an error.
            if (!ViewPanelsHide() && m_viewModel != null)
                m_viewModel.Close();
        }

        protected void Close()
        {
            m_panel.Hide();
            Enter<MatchingState>();
        }
    }
}
