/*
 * Lets the player pick a tournament and a way to join it. Entering requests the tournament list;
 * the state then moves the matching manager between its list, select and input child panels,
 * building a fresh view model for each and wiring its events to the next step. Routes from the
 * list and select panels go through ShowDeckSelectPanel, which checks the deck against a server
 * cost limit before calling the continuation that enters EntryState, CreateState or the
 * party-number input. Handlers compare manager.currentChildPanel with their own panel, so events
 * from a panel no longer shown are dropped.
 */
using System.Linq;
using President.Models;
using System.Collections.Generic;
using President.Models.Apis;
using System;
using President.ViewModels;
using President.Networking;
using President.Binders;
using President.Models.Defs;
using Core;
using UnityEngine;
namespace President.App.MainStates.MatchingStates
{
    public class TournamentSelectState : Base
    {
        const int roomNum = 5;
        BattleListViewModel m_listViewModel;
        BattleSelectViewModel m_selectViewModel;
        BattleInputNumberViewModel m_inputViewModel;
        BattlePreviewViewModel m_previewViewModel;
        BattleRoomViewModel m_roomViewModel;
        /// <summary>
        /// Copied from the list view model on forward and also handed to the manager; the select
        /// view model, the saved deck index and the deck save all key on it, so it must be set
        /// before OnSelect or ShowDeckSelectPanel runs.
        /// </summary>
        TournamentModel selectedTournament;
        /// <summary>
        /// Kept so OnList can rebuild the list view model when the select panel goes back, without
        /// fetching the list again.
        /// </summary>
        List<TournamentModel> tournamentList;
        MatchMakingModel match;
        /// <summary>
        /// Digits typed on the input panel, at most five; null until ClearPatryNum first runs in
        /// OnInput.
        /// </summary>
        string partyNumber;
        BattleRewardInfoViewModel m_rewardInfoViewModel;
        /// <summary>
        /// True while the reward-info window is open over the list, so OnBack closes that window
        /// instead of letting the back press leave the list.
        /// </summary>
        bool m_isOpenningRewardInfo = false;

        /// <summary>
        /// Shorthand for the manager's battle panel, whose list, select and input children receive
        /// the view models built here.
        /// </summary>
        PanelBattle panel
        {
            get { return manager.panel; }
        }

        /// <summary>
        /// The list arrives asynchronously; OnGetTournament carries on when the API call returns
        /// it.
        /// </summary>
        protected override void EnterImpl()
        {
            ProcessApi<List<TournamentModel>>(new Models.Apis.Tournament.List(), OnGetTournament);
        }

        /// <summary>
        /// Returns false when the back press was handled here, either by forwarding it to the
        /// visible panel's view model or, on the room panel, by swallowing it; returns true on the
        /// list panel with no reward info open and for any panel the switch does not name.
        /// </summary>
        public override bool OnBack()
        {
            switch (manager.currentChildPanel)
            {
                case MatchingState.ChildPanel.Input:
                    m_inputViewModel.OnRequestBack.SafeInvoke();
                    return false;
                case MatchingState.ChildPanel.List:
                    if (m_isOpenningRewardInfo)
                    {
                        m_rewardInfoViewModel.OnRequestBack.SafeInvoke();
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case MatchingState.ChildPanel.Preview:
                    m_previewViewModel.OnRequestBack.SafeInvoke();
                    return false;
                case MatchingState.ChildPanel.Room:
                    return false;
                case MatchingState.ChildPanel.Select:
                    m_selectViewModel.OnRequestBack.SafeInvoke();
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Switching to the list panel before OnList means the list panel is current when its view
        /// model is bound.
        /// </summary>
        void OnGetTournament(List<TournamentModel> list)
        {
            tournamentList = list;
            manager.ChangePanel(MatchingState.ChildPanel.List);
            OnList();
        }

        void OnList()
        {
            // A new view model is built on every visit to the list, including returns from the
            // select panel, and the handlers below are attached to that instance.
            m_listViewModel = new BattleListViewModel(tournamentList);

            m_listViewModel.OnForward += () =>
            {
                // Forward only counts while the list panel is current; otherwise the event is
                // dropped.
                if (manager.currentChildPanel != MatchingState.ChildPanel.List)
                {
                    return;
                }

                OnSelectList();
            };
            m_listViewModel.OnDeckEdit += () =>
            {
                manager.Enter<DeckState>();
            };
            m_listViewModel.OnTutorial += () =>
            {
                // Confirming runs the PvP tutorial instructions and hides the battle panel;
                // cancelling does nothing.
                GameUI.Instance.ShowConfirmPanel(
                    GameString.GetString(Message.Common_msg.CONFIRM_START_TUTORIAL),
                    () =>
                    {
                        var ins = SerializableAsset<Tutorial.Instructions>.Get("TUTORIAL_PVP_INSTRUCTION");
                        SingletonBehaviour<Tutorial.TutorialController>.Instance.ExecuteTutorial(ins);
                        panel.Hide();
                    },
                    () => { }
                );
            };
            m_listViewModel.OnInfo += () =>
            {
                // Set before the window opens so OnBack routes back presses to the reward view
                // model; both window callbacks clear it again when hiding the window.
                m_isOpenningRewardInfo = true;
                manager.CloseEventBalloon();
                var infoPanel = panels.Show<BasicPanel>("BattleRewardInfoWIndowPanel");
                // The reward window describes whichever tournament is currently highlighted in the
                // list view model.
                m_rewardInfoViewModel = new BattleRewardInfoViewModel(m_listViewModel.selectedTournament, Session.current.user);
                m_rewardInfoViewModel.OnRequestBack += () =>
                {
                    m_isOpenningRewardInfo = false;
                    panels.Hide(infoPanel);
                };
                m_rewardInfoViewModel.OnFoward += () =>
                {
                    m_isOpenningRewardInfo = false;
                    panels.Hide(infoPanel);
                    // Invoking the list's forward delegate directly continues to OnSelectList as
                    // if the list's own forward had been pressed, subject to the same list-panel
                    // check.
                    m_listViewModel.OnForward();
                };
                infoPanel.GetComponent<BindingContext>().SetViewModel(m_rewardInfoViewModel);
            };
            // Assigned with = rather than +=, so this replaces any earlier completion callback on
            // this view model.
            m_listViewModel.onPlayStartComplete = () =>
            {
                panel.Hide();
            };
            panel.listPanel.GetComponent<BindingContext>().SetViewModel(m_listViewModel);
            // The balloon message is cleared and the balloon shown, then it speaks a line keyed on
            // the user's company id: any id other than Constants.BillBanksCompanyId uses
            // tu_lu_031, that id uses tu_pe_031.
            manager.SetMsg(null);
            manager.ShowEventBalloon();
            var key = Session.current.user.company.id != Constants.BillBanksCompanyId
                ? "tu_lu_031"
                : "tu_pe_031";
            manager.Say(key);
        }

        /// <summary>
        /// Records the highlighted tournament both here and on the manager. One-on-one tournaments
        /// skip the select panel and go straight through the deck check to EntryState; all others
        /// open the select panel.
        /// </summary>
        void OnSelectList()
        {
            selectedTournament = m_listViewModel.selectedTournament;
            manager.SetTournament(selectedTournament);

            if (selectedTournament.Is1on1())
            {
                // The balloon is closed here because no select panel follows; OnSelect closes it
                // on the other path.
                manager.CloseEventBalloon();
                ShowDeckSelectPanel(
                    () =>
                    {
                        StateMachineExtensions.State<MatchingState>(manager).Enter<EntryState>();
                    },
                    () => { }
                );
            }
            else
            {
                manager.ChangePanel(MatchingState.ChildPanel.Select);
                OnSelect();
            }
        }

        /// <summary>
        /// Builds the select panel's view model: entering a tournament, creating a room and joining
        /// a room all pass the deck check first, and joining then opens the party-number input
        /// instead of changing state.
        /// </summary>
        void OnSelect()
        {
            m_selectViewModel = new BattleSelectViewModel(selectedTournament);

            m_selectViewModel.OnTournament += () =>
            {
                if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
                {
                    return;
                }

                ShowDeckSelectPanel(
                    () =>
                    {
                        StateMachineExtensions.State<MatchingState>(manager).Enter<EntryState>();
                    },
                    () => { }
                );
            };
            m_selectViewModel.OnCreateRoom += () =>
            {
                if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
                {
                    return;
                }

                ShowDeckSelectPanel(
                    () =>
                    {
                        StateMachineExtensions.State<MatchingState>(manager).Enter<CreateState>();
                    },
                    () => { }
                );
            };
            m_selectViewModel.OnJoinRoom += () =>
            {
                if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
                {
                    return;
                }

                ShowDeckSelectPanel(
                    () =>
                    {
                        manager.ChangePanel(MatchingState.ChildPanel.Input);
                        OnInput();
                    },
                    () => { }
                );
            };
            m_selectViewModel.OnRequestBack += () =>
            {
                if (manager.currentChildPanel != MatchingState.ChildPanel.Select)
                {
                    return;
                }

                // Going back rebuilds the list panel from the cached tournamentList.
                manager.ChangePanel(MatchingState.ChildPanel.List);
                OnList();
            };
            panel.selectPanel.GetComponent<BindingContext>().SetViewModel(m_selectViewModel);
            manager.CloseEventBalloon();
        }

        /// <summary>
        /// Runs onOk once the player's deck is acceptable for selectedTournament, or onCancel if
        /// the request fails, the deck is over cost or the picker is backed out of. Before the PvP
        /// tutorial unlock scene is finished the whole check is skipped and onOk runs at once.
        /// </summary>
        void ShowDeckSelectPanel(Action onOk, Action onCancel)
        {
            var user = Session.current.user;
            var isTutorialFinished = SceneDef.Get("TUTORIAL_PVP_UNLOCK_INSTRUCTION").IsFinish(user);
            if (!isTutorialFinished)
            {
                onOk.SafeInvoke();
                return;
            }

            // Collects every distinct field hash across all of the user's decks for the cost-limit
            // request; decks with fields [a, b] and [b, c] give [a, b, c].
            var hashList = user.decks.SelectMany(d => d.fields).Distinct().ToList();
            var api = new DeckCostLimit() { m_hashList = hashList };
            // The request retries itself and runs under the manager's network wrapper; the
            // callback receives the error state and the limit result.
            manager.WithNetwork(api.RequestWithRetry(
                (e, limit) =>
                {
                    if (!e.hasError)
                    {
                        var p = GameUI.Instance.ShowSelectDeck();

                        // The deck picker starts on the deck index last saved for this tournament
                        // id.
                        var selectDeckIndex = SingletonBehaviour<Main>.Instance.playerPrefsModel.GetSelectedDeckIndex(selectedTournament.id);
                        var view = new DeckViewModel(user, limit.deckCostLimit, limit.otherAreaBuildings, limit.stockBuildings){ selectDeckIndex = selectDeckIndex};
                        p.GetComponent<BindingContext>().SetViewModel(view);
                        view.OnClose += () =>
                        {
                            // The chosen index is saved per tournament before the deck is checked,
                            // so it is kept even when the check then cancels.
                            p.Hide();
                            SingletonBehaviour<Main>.Instance.playerPrefsModel.AddSelectedDeckIndex(selectedTournament.id, view.selectDeckIndex);
                            SingletonBehaviour<Main>.Instance.playerPrefsModel.Save();

                            // An empty deck is not refused: after the alert is dismissed the view
                            // model's recommended deck is applied to the user and onOk runs.
                            if (user.deck.IsEmpty())
                            {
                                var message = GameString.GetString(Message.Common_msg.CONFIRM_DECK_IS_EMPTY_BEFORE_PVP);
                                GameUI.Instance.ShowAlertDialog(message, () =>
                                {
                                    view.OnRecommend();
                                    Models.DeckExtensions.ApplyDeck(user, Deck.CreateDeckList(view));
                                    onOk.SafeInvoke();
                                });
                            }
                            else if (limit.deckCostLimit < user.deck.GetTotalCost(user))
                            {
                                // Over the limit, for example a limit of 100 against a total cost
                                // of 120, the alert is shown and onCancel runs at once rather than
                                // when the alert closes; a cost equal to the limit passes.
                                var message = GameString.GetString(Message.Common_msg.CONFIRM_DECK_COST_OVER_BEFORE_PVP);
                                GameUI.Instance.ShowAlertDialog(message, () => {});
                                onCancel.SafeInvoke();
                            }
                            else
                            {
                                onOk.SafeInvoke();
                            }
                        };
                        view.OnEdit += () =>
                        {
                            // Editing leaves for DeckState without calling either continuation.
                            manager.Enter<DeckState>();
                        };
                        view.OnRequestBack += () =>
                        {
                            p.Hide();
                            onCancel.SafeInvoke();
                        };

                        panels.Manage(p);
                    }
                    else
                    {
                        // A failed request cancels; every caller in this class passes an empty
                        // cancel action, so the current panel stays as it is.
                        onCancel.SafeInvoke();
                    }
                })
            );
        }

        /// <summary>
        /// Builds the party-number keypad view model; each digit button appends its digit through
        /// InputPartyNum and Clear empties the number.
        /// </summary>
        void OnInput()
        {
            m_inputViewModel = new BattleInputNumberViewModel();

            m_inputViewModel.OnForward += () =>
            {
                // Forward proceeds only on the input panel with exactly five digits, e.g. 12345;
                // the number is copied to the manager before JoinState is entered.
                if (manager.currentChildPanel != MatchingState.ChildPanel.Input || partyNumber.Length != 5)
                {
                    return;
                }

                manager.partyNumber = partyNumber;
                StateMachineExtensions.State<MatchingState>(manager).Enter<JoinState>();
            };
            m_inputViewModel.OnZero += () =>
            {
                InputPartyNum(0);
            };
            m_inputViewModel.OnOne += () =>
            {
                InputPartyNum(1);
            };
            m_inputViewModel.OnTwo += () =>
            {
                InputPartyNum(2);
            };
            m_inputViewModel.OnThree += () =>
            {
                InputPartyNum(3);
            };
            m_inputViewModel.OnFour += () =>
            {
                InputPartyNum(4);
            };
            m_inputViewModel.OnFive += () =>
            {
                InputPartyNum(5);
            };
            m_inputViewModel.OnSix += () =>
            {
                InputPartyNum(6);
            };
            m_inputViewModel.OnSeven += () =>
            {
                InputPartyNum(7);
            };
            m_inputViewModel.OnEight += () =>
            {
                InputPartyNum(8);
            };
            m_inputViewModel.OnNine += () =>
            {
                InputPartyNum(9);
            };
            m_inputViewModel.OnClear += () =>
            {
                ClearPatryNum();
            };
            m_inputViewModel.OnRequestBack += () =>
            {
                // Back from the keypad returns to the select panel and rebuilds its view model.
                manager.ChangePanel(MatchingState.ChildPanel.Select);
                OnSelect();
            };
            // Clearing runs before the first refresh so partyNumber is an empty string, not null,
            // when it is padded, and a reopened keypad starts empty.
            ClearPatryNum();
            RefreshPartyNumber();
            panel.inputPanel.GetComponent<BindingContext>().SetViewModel(m_inputViewModel);
        }

        /// <summary>
        /// Shows the typed digits padded to five characters with '-', e.g. "12" becomes "12---",
        /// then marks the view model dirty so the binding updates.
        /// </summary>
        void RefreshPartyNumber()
        {
            var text = partyNumber.PadRight(5, '-');
            m_inputViewModel.partyNumber = text;
            m_inputViewModel.SetDirty();
        }

        /// <summary>
        /// Appends one digit while fewer than five are held; a sixth press after "12345" is
        /// ignored.
        /// </summary>
        void InputPartyNum(int num)
        {
            if (partyNumber.Length < 5)
            {
                partyNumber = partyNumber + num.ToString();
                RefreshPartyNumber();
            }
        }

        void ClearPatryNum()
        {
            partyNumber = string.Empty;
            RefreshPartyNumber();
        }

        void OnPreview()
        {
            m_previewViewModel = new BattlePreviewViewModel(selectedTournament, Session.current.user);

            m_previewViewModel.OnForward += () =>
            {
                if (manager.currentChildPanel != MatchingState.ChildPanel.Preview)
                {
                    return;
                }

                StateMachineExtensions.State<MatchingState>(manager).Enter<EntryState>();
            };
            m_previewViewModel.OnRequestBack += () =>
            {
                if (manager.currentChildPanel != MatchingState.ChildPanel.Preview)
                {
                    return;
                }

                manager.ChangePanel(MatchingState.ChildPanel.Select);
                OnSelect();
            };
            panel.previewPanel.GetComponent<BindingContext>().SetViewModel(m_previewViewModel);
            manager.SetMsg(GameString.GetString(Message.Common_msg.PVP_SELECT_ROOM));
            manager.ShowEventBalloon();

            var random = UnityEngine.Random.value;
            var key = Session.current.user.company.id != 1
                ? "pa_pe_"
                : "pa_lu_";
            manager.Say(
                random < 0.2f
                    ? key + "002"
                    : random < 0.4f
                        ? key + "220"
                        : random < 0.6f
                            ? key + "106"
                            : random < 0.8f
                                ? key + "230"
                                : random < 0.9f
                                    ? key + "084"
                                    : key + "019"
            );
        }
    }
}
