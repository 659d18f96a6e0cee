/*
 * Runs the matchmaking screen as a playing state that owns a nested machine of sub-states deriving
 * from Base. On entry it starts InitialState, locks the game UI and shows the battle panel bound
 * to a new BattleViewModel. On leave it stops the sub-machine, unlocks the UI and detaches from
 * the multiplayer manager, releasing it unless multiplay has started. Incoming multiplayer
 * messages are queued and drained in Update only while the current sub-state's CanProcessMsg
 * allows it. A completion message ends in StartingMultiPlayState, and ChangePanel swaps the mini
 * panels inside the battle panel.
 */
using MatchMaking = President.Models.Apis.MatchMaking;
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using President.Networking;
using President.Models;
using President.Models.Apis;
using President.Binders;
using President.Tutorial;
using President.ViewModels;
using President.App.MainStates.MatchingStates;
using Core;

namespace President.App.MainStates {
  public class MatchingState : PlayingState {

    // Add value if the child panel never hide when its show.
    public enum ChildPanel {
      None,

      // 基本形
      List,
      Select,
      Preview,
      Input,
      Room,
    }

    const float Timeout = 30.0F;
    PanelBattle m_panel;
    BattleViewModel m_viewModel;
    EventBalloonViewModel m_balloonViewModel = new EventBalloonViewModel();

    /// <summary>
    /// Created on the first ShowEventBalloon call, so Say and CloseEventBalloon expect
    /// ShowEventBalloon to have run first.
    /// </summary>
    PrefabHolder<GameObject> eventBalloon;

    /// <summary>
    /// Invoked after a refresh stores a new match and by AddUser; listeners replace it to redraw
    /// the room.
    /// </summary>
    public Command onRefreshRoom = () => {
    };

    /// <summary>
    /// Buffers messages between OnReceiveMsg and ProcessMsgs, so a message that arrives while the
    /// sub-state cannot handle it waits here instead of being lost.
    /// </summary>
    Queue<Msg> m_msgs = new Queue<Msg>();

    /// <summary>
    /// Set once UseMultiPlay subscribes; LeaveImpl only unsubscribes and releases when this is
    /// true.
    /// </summary>
    bool m_multiPlayUsed;
    /// <summary>
    /// Set by StartMultiPlay so that LeaveImpl keeps the connection that the game is about to use.
    /// </summary>
    bool m_started;

    /// <summary>
    /// The mini panel shown last by ChangePanel; it starts as None, so the first call has nothing
    /// to hide.
    /// </summary>
    ChildPanel m_miniPanel;

    /// <summary>
    /// Handlers receive a continuation and decide when to run it; running it stores the room and
    /// enters StartingMultiPlayState, while the default no-op handler simply drops it.
    /// </summary>
    public event Action<Command> onMatchingComplete = (_) => {
    };

    public bool withFriends { get; private set; }

    public TournamentModel tournament{ get; private set; }

    public MultiAreaModel room{ get; private set; }

    public ChildPanel characterPanel{ get; private set; }

    public ChildPanel lobbyPanel{ get; private set; }

    public ChildPanel friendListPanel{ get; private set; }

    public PanelBattle panel {
      get {
        return m_panel;
      }
    }

    public BattleViewModel viewModel {
      get {
        return m_viewModel;
      }
    }

    /// <summary>
    /// Read by JoinState as the party to join, so it must be set before that state is entered.
    /// </summary>
    public string partyNumber {
      get;
      set;
    }

    /// <summary>
    /// Filled by the create, entry, join and initial sub-states and by refreshes; ChangePanel reads
    /// IsFriendMatch from it when showing a room.
    /// </summary>
    public MatchMakingModel match {
      get;
      set;
    }

    /// <summary>
    /// The machine of the matching's sub-states (MatchingStates).
    /// </summary>
    protected StateManager<MatchingState> state {
      get { return Core.StateMachineExtensions.State(this); }
    }

    public EventBalloonViewModel balloonViewModel {
      get {
        return m_balloonViewModel;
      }
    }

    public ChildPanel currentChildPanel {
      get {
        return m_miniPanel;
      }
    }

    protected override void EnterImpl() {
      state.Enter<InitialState>();

      gameUI.Lock();

      var user = Session.current.user;
      m_viewModel = new BattleViewModel(user);
      // Back and close from the view both return to InGameState.
      m_viewModel.OnRequestBack += Back;
      m_viewModel.OnRequestClose += Close;

      m_panel = panels.Show<PanelBattle>("BattlePanel", m_viewModel);
    }

    protected override void LeaveImpl() {
      // The sub-machine is left first so its Leave can hide its own panels before the UI is
      // unlocked.
      state.Leave();
      gameUI.Unlock();

      if(m_multiPlayUsed) {
        multi.OnReceiveMsg -= OnReceiveMsg;
        if(!m_started) {
          multi.Release();
        }
      }
    }

    public override void OnBack() {
      // The current sub-state decides; Base returns true by default, which leaves matchmaking for
      // InGameState. The cast assumes every sub-state derives from Base.
      if(((MatchingStates.Base)state.GetCurrentState<MatchingState>()).OnBack()) {
        Enter<InGameState>();
      }
    }

    public void SetMsg(string msg) {
      m_balloonViewModel.msg = msg;
    }

    public void Say(string key) {
      // Speech is suppressed while a tutorial is running, as is the balloon itself.
      if(TutorialController.Instance.processing) {
        return;
      }

      var chara = eventBalloon.FindChild("root/Chara");
      if(chara != null) {
        var b = chara.GetComponent<CharacterBinder>();
        b.Say(key);
      }
    }

    public void SetTournament(TournamentModel model) {
      tournament = model;
      viewModel.selectedTournament = model;
    }

    /// <summary>
    /// Shows the event balloon.
    /// </summary>
    public void ShowEventBalloon() {
      if(TutorialController.Instance.processing) {
        return;
      }

      // The first call loads the prefab and gives a delegate that parents the instance under the
      // battle panel, resets its transform to sit at the panel origin, binds the balloon view
      // model and fades it in from the bottom over 3 seconds; later calls only reactivate it.
      if(eventBalloon == null) {
        eventBalloon = new PrefabHolder<GameObject>(Resources.Load("Panels/EventBalloon"), (instance) => {
          instance.transform.parent = m_panel.transform;
          instance.transform.localPosition = Vector3.zero;
          instance.transform.localRotation = Quaternion.identity;
          instance.transform.localScale = Vector3.one;

          instance.GetComponent<BindingContext>().SetViewModel(m_balloonViewModel);

          instance.GetComponent<EventBalloon>().FadeInBottom(true, 3.0f);
        });

        eventBalloon.SetActive(true);
      } else {
        eventBalloon.SetActive(true);
      }
    }

    public void CloseEventBalloon() {
      eventBalloon.SetActive(false);
    }

    void UseMultiPlay(MultiPlayManager.Usage usage, Action<Error> callback) {
      // The handler is attached before Use starts connecting, so messages that arrive during
      // connection are already queued.
      multi.OnReceiveMsg += OnReceiveMsg;
      m_multiPlayUsed = true;
      multi.Use(usage, (error) => {
        if(error.hasError) {
          callback(error);
        } else {
          callback(error);
        }
      });
    }

    public void AcquireWebSocketConnection(MultiPlayManager.Usage usage, Action callback) {
      UseMultiPlay(usage, (error) => {
        // The result is dropped if matchmaking was left while connecting.
        if(!isActiveState) {
          return;
        }

        if(!error.hasError) {
          callback();
        } else {
          ProcessError(error);
        }
      });
    }

    /// <summary>
    /// Stops further queueing; messages already queued are still drained.
    /// </summary>
    public void UnregisterMsgHandler() {
      multi.OnReceiveMsg -= OnReceiveMsg;
    }

    void Update() {
      ProcessMsgs();
    }

    void ProcessMsgs() {
      // Base.CanProcessMsg returns false, so only sub-states that override it get messages; until
      // then the queue keeps growing.
      if(!((MatchingStates.Base)state.GetCurrentState<MatchingState>()).CanProcessMsg()) {
        return;
      }

      while(m_msgs.Count > 0) {
        var model = m_msgs.Dequeue();
        ProcessMsg(model);
      }
    }

    void OnReceiveMsg(Msg model) {
      m_msgs.Enqueue(model);
    }

    void ProcessMsg(Msg model) {
      // Each message is offered to both the completion and refresh handlers in turn.
      model.Dispatch<MatchingCompleteMsg>(m => {
        onMatchingComplete(() => {
          room = m.room;
          state.GetCurrentState<MatchingState>().Enter<StartingMultiPlayState>(s => {
            s.Setup(room);
          });
        });
      });
      model.Dispatch<MatchingRefreshMsg>(m => {
        OnReciveRefresh();
      });
    }

    void OnReciveRefresh() {
      // Re-reads the room from the server, stores it as the match and notifies listeners.
      ProcessApi<MatchMakingModel>(new MatchMaking.Refresh(), (model) => {
        match = model;
        onRefreshRoom();
      });
    }

    /// <summary>
    /// Inspector debug helper: with users [A, B, null, null], c is 2 and slot 2 becomes a copy of
    /// A. This assumes the non-null users fill the front of the array.
    /// </summary>
    [ContextMenu("AddUser")]
    void AddUser() {
      int c = match.users.NotNull().Count();
      match.users[c] = match.users[0];
      onRefreshRoom();
    }

    public Panel ShowFriendList() {
      return null;
    }

    public void StartMultiPlay(MultiAreaModel area) {
      // Flagged before the state is left so LeaveImpl does not release the connection.
      m_started = true;
      panel.Hide();
      manager.MultiPlayStart(area.multiAreaId, null);
    }

    public void Abort() {
      manager.state.Enter<InGameState>();
    }

    public void Back() {
      manager.state.Enter<InGameState>();
    }

    public void Close() {
      manager.state.Enter<InGameState>();
    }

    protected override void HandleError(Error error) {
      // Any API error routed here ends matchmaking by returning to InGameState.
      Abort();
    }

    public void ChangePanel(ChildPanel p) {
      // Close is allowed by default; only the room case below turns it off.
      viewModel.isEnableClose = true;

      // Hides the previous mini panel and resets the view state to List; passing None later shows
      // nothing, so the view stays in List.
      switch(m_miniPanel) {
      case ChildPanel.List:
        viewModel.state = BattleViewModel.BattleViewState.List;
        panel.listPanel.GetComponent<BattleMiniPanel>().Hide();
        break;
      case ChildPanel.Select:
        viewModel.state = BattleViewModel.BattleViewState.List;
        panel.selectPanel.GetComponent<BattleMiniPanel>().Hide();
        break;
      case ChildPanel.Input:
        viewModel.state = BattleViewModel.BattleViewState.List;
        panel.inputPanel.GetComponent<BattleMiniPanel>().Hide();
        break;
      case ChildPanel.Preview:
        viewModel.state = BattleViewModel.BattleViewState.List;
        panel.previewPanel.GetComponent<BattleMiniPanel>().Hide();
        break;
      case ChildPanel.Room:
        viewModel.state = BattleViewModel.BattleViewState.List;
        // The room variant is chosen from the tournament at hide time, so the tournament must not
        // change while a room is shown or the wrong variant is hidden.
        if(tournament.Is3on3()) {
          panel.roomPanelFor3on3.GetComponent<BattleMiniPanel>().Hide();
        } else if(tournament.Is2on2()) {
          panel.roomPanelFor2on2.GetComponent<BattleMiniPanel>().Hide();
        } else if(tournament.Is1on1()) {
          panel.roomPanelFor1on1.GetComponent<BattleMiniPanel>().Hide();
        } else {
          panel.roomPanel.GetComponent<BattleMiniPanel>().Hide();
        }
        break;
      }

      switch(p) {
      case ChildPanel.List:
        viewModel.state = BattleViewModel.BattleViewState.List;
        panel.listPanel.GetComponent<BattleMiniPanel>().Show();
        break;
      case ChildPanel.Select:
        viewModel.state = BattleViewModel.BattleViewState.Select;
        panel.selectPanel.GetComponent<BattleMiniPanel>().Show();
        break;
      case ChildPanel.Input:
        viewModel.state = BattleViewModel.BattleViewState.Input;
        panel.inputPanel.GetComponent<BattleMiniPanel>().Show();
        break;
      case ChildPanel.Preview:
        viewModel.state = BattleViewModel.BattleViewState.Preview;
        panel.previewPanel.GetComponent<BattleMiniPanel>().Show();
        // Reward items are filled each time the preview is shown, from the current tournament and
        // user.
        panel.previewPanel.GetComponent<BattlePreview>().SetRewardItems(tournament, Session.current.user);
        break;
      case ChildPanel.Room:
        viewModel.state = BattleViewModel.BattleViewState.Room;
        viewModel.isEnableClose = false;
        if(tournament.Is3on3()) {
          BattleRoomFor3on3 b = panel.roomPanelFor3on3.GetComponent<BattleRoomFor3on3>();
          b.SetFriendMatch(match.IsFriendMatch());
          b.Show();
        } else if(tournament.Is2on2()) {
          BattleRoomFor2on2 b = panel.roomPanelFor2on2.GetComponent<BattleRoomFor2on2>();
          b.SetFriendMatch(match.IsFriendMatch());
          b.Show();
        } else if(tournament.Is1on1()) {
          BattleRoomFor1on1 b = panel.roomPanelFor1on1.GetComponent<BattleRoomFor1on1>();
          b.SetFriendMatch(match.IsFriendMatch());
          b.Show();
        } else {
          panel.roomPanel.GetComponent<BattleMiniPanel>().Show();
        }
        break;
      }

      // Recorded only after showing, so the next call knows which panel to hide; calling again
      // with the same panel hides it and shows it again.
      m_miniPanel = p;

      viewModel.SetDirty();
    }

    /// <summary>
    /// Sub-states turn this on while an API round trip is pending to block input.
    /// </summary>
    public void BlockerSetActive(bool active) {
      m_viewModel.isBlockerActive = active;
      m_viewModel.SetDirty();
    }
  }
}
