/*
 * Shows the matching room while waiting for other players. Entering subscribes to the manager's
 * room-refresh and matching-complete callbacks and binds a room view model to the panel for the
 * match's team size; leaving unsubscribes, unregisters the message handler and releases multi with
 * the cancel flag. When a refresh shows a complete friend team in a 1on1, 2on2 or 3on3 match, the
 * room panel searches for enemies and a coroutine, started at most once, waits the match interval
 * and enters the team into random matching. Cancelling asks the server to cancel and returns to
 * tournament selection.
 */
using MatchMaking = President.Models.Apis.MatchMaking;
using System.Collections;
using UnityEngine;
using President.ViewModels;
using President.Networking;
using President.Models;
using President.Models.Apis;
using President.Binders;
using Core;
namespace President.App.MainStates.MatchingStates
{
    public class WaitingState : Base
    {
        BattleRoomViewModel m_roomViewModel;
        /// <summary>
        /// Set once a cancel request is sent, so repeated back presses send only one; Show resets
        /// it, and LeaveImpl passes it to multi.Release.
        /// </summary>
        bool m_isCanceled = false;
        /// <summary>
        /// Ensures the random-match coroutine starts only once although every refresh with a
        /// complete friend team reaches that code; it is not cleared on leave.
        /// </summary>
        bool m_isStartEnterRandomMatch = false;
        /// <summary>
        /// Makes OnMatchingComplete act on the first notification only, so the battle start and the
        /// continuation run at most once.
        /// </summary>
        bool m_isMatchingComplete = false;

        public override bool CanProcessMsg()
        {
            return true;
        }

        protected override void EnterImpl()
        {
            manager.onRefreshRoom += OnRefreshRoom;
            manager.onMatchingComplete += OnMatchingComplete;
            Show();
        }

        /// <summary>
        /// Binds the room view model to the 3on3, 2on2 or 1on1 room panel by match type, falling
        /// back to the generic room panel, then refreshes once so the view shows the current match
        /// straight away.
        /// </summary>
        void Show()
        {
            manager.ChangePanel(MatchingState.ChildPanel.Room);
            m_roomViewModel = new BattleRoomViewModel(manager.match);

            m_roomViewModel.OnRequestBack += OnCancel;

            if (manager.match.Is3on3())
            {
                manager.panel.roomPanelFor3on3.GetComponent<BindingContext>().SetViewModel(m_roomViewModel);
            }
            else if (manager.match.Is2on2())
            {
                manager.panel.roomPanelFor2on2.GetComponent<BindingContext>().SetViewModel(m_roomViewModel);
            }
            else if (manager.match.Is1on1())
            {
                manager.panel.roomPanelFor1on1.GetComponent<BindingContext>().SetViewModel(m_roomViewModel);
            }
            else
            {
                manager.panel.roomPanel.GetComponent<BindingContext>().SetViewModel(m_roomViewModel);
            }

            OnRefreshRoom();
            m_isCanceled = false;
        }

        protected override void LeaveImpl()
        {
            manager.onRefreshRoom -= OnRefreshRoom;
            manager.onMatchingComplete -= OnMatchingComplete;
            // Leaving also unregisters the manager's message handler and tells multi whether the
            // wait ended in a cancel.
            manager.UnregisterMsgHandler();
            multi.Release(m_isCanceled);
        }

        /// <summary>
        /// Pushes the manager's latest match into the view model; with a complete friend team the
        /// room panel restarts its enemy search on every such refresh, while the entry coroutine
        /// starts only once.
        /// </summary>
        void OnRefreshRoom()
        {
            var match = manager.match;
            m_roomViewModel.matchMaking = match;
            if (match.Is3on3() && match.IsCompleteFriendTeam())
            {
                manager.panel.roomPanelFor3on3.GetComponent<BattleRoomFor3on3>().SearchEnemyTeam();

                if (!m_isStartEnterRandomMatch)
                {
                    m_isStartEnterRandomMatch = true;
                    StartCoroutine(WaitAndEnterRandomMatch());
                }
            }

            if (match.Is2on2() && match.IsCompleteFriendTeam())
            {
                manager.panel.roomPanelFor2on2.GetComponent<BattleRoomFor2on2>().SearchEnemyTeam();

                if (!m_isStartEnterRandomMatch)
                {
                    m_isStartEnterRandomMatch = true;
                    StartCoroutine(WaitAndEnterRandomMatch());
                }
            }

            if (match.Is1on1() && match.IsCompleteFriendTeam())
            {
                manager.panel.roomPanelFor1on1.GetComponent<BattleRoomFor1on1>().SearchEnemyTeam();

                if (!m_isStartEnterRandomMatch)
                {
                    m_isStartEnterRandomMatch = true;
                    StartCoroutine(WaitAndEnterRandomMatch());
                }
            }

            m_roomViewModel.SetDirty();
        }

        IEnumerator WaitAndEnterRandomMatch()
        {
            // After the match's interval in seconds the team is entered for random matching, but
            // only if the match is still a friend match; the response is ignored.
            yield return new WaitForSeconds(manager.match.interval);

            if (manager.match.IsFriendMatch())
            {
                ProcessApi<None>(new MatchMaking.EntryTeam(manager.match.tournament.id), n => { });
            }
        }

        /// <summary>
        /// c is the manager's continuation; for 1on1, 2on2 and 3on3 matches it runs after the room
        /// panel's battle-start sequence finishes, otherwise at once.
        /// </summary>
        void OnMatchingComplete(Command c)
        {
            if(m_isMatchingComplete)
            {
                return;
            }

            m_isMatchingComplete = true;

            if (manager.match.Is3on3())
            {
                manager.panel.roomPanelFor3on3.GetComponent<BattleRoomFor3on3>().StartBattle(() => { c(); });
            }
            else if (manager.match.Is2on2())
            {
                manager.panel.roomPanelFor2on2.GetComponent<BattleRoomFor2on2>().StartBattle(() => { c(); });
            }
            else if (manager.match.Is1on1())
            {
                manager.panel.roomPanelFor1on1.GetComponent<BattleRoomFor1on1>().StartBattle(() => { c(); });
            }
            else
            {
                c();
            }
        }

        void OnCancel()
        {
            // Ignored unless the room panel is current and no cancel is already pending.
            if (manager.currentChildPanel != MatchingState.ChildPanel.Room || m_isCanceled)
            {
                return;
            }

            // The blocker stays up until OnCompleteCancel, which then returns to tournament
            // selection.
            manager.BlockerSetActive(true);
            ProcessApi<UpdateModel>(new MatchMaking.Cancel(), OnCompleteCancel);
            m_isCanceled = true;
        }

        void OnCompleteCancel(UpdateModel model)
        {
            manager.BlockerSetActive(false);
            StateMachineExtensions.State<MatchingState>(manager).Enter<TournamentSelectState>();
        }

        public override bool OnBack()
        {
            // With a complete friend team back does nothing; otherwise it cancels. Either way the
            // back press is consumed.
            if (manager.match.IsFriendMatch() && manager.match.IsCompleteFriendTeam())
            {
                return false;
            }

            OnCancel();
            return false;
        }
    }
}
