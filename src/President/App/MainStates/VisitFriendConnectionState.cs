/*
 * Connects to another user's city for a visit. SetUserModel must be called before entering. It
 * supplies the user, the official and rival flags, and switches the API region to that user's.
 * EnterImpl locks grid input, UI visibility and the connecting indicator. It then runs the
 * inherited connection flow, or, for official cities, forwards at once with no visitors. Forward
 * either opens ShowLoginState for the visit, or restores the player's own region, shows the error
 * and returns to InGameState.
 */
using System.Collections.Generic;
using President.Models;

namespace President.App.MainStates {
  public class VisitFriendConnectionState : FriendConnectingState {
    protected IUserRelationshipModel m_user = null;
    protected int m_userAreaId = 0;

    protected bool m_isOfficial = false;
    protected bool m_isRival = false;

    protected override int GetVisitCittyUserId() {
      return m_user.id;
    }

    protected override bool IsConnectRivalCity() {
      return m_isRival;
    }

    protected override int GetVisitCittyAreaId() {
      return m_user.areaId;
    }

    /// <summary>
    /// Must run before EnterImpl, since the visit id getters read m_user and the region is switched
    /// here.
    /// </summary>
    public void SetUserModel(IUserRelationshipModel model, bool isOfficial = false, bool isRival = false) {
      m_user = model;
      m_isOfficial = isOfficial;
      m_isRival = isRival;
      SingletonBehaviour<Networking.ApiRequester>.Instance.cityRegion = model.region;
    }

    protected override void EnterImpl() {
      // When the session is not the player's own city, the login user model is refreshed from the
      // session user before connecting elsewhere.
      if (!Session.current.isMyCity) {
        SingletonBehaviour<Main>.Instance.UpdateLoginUserModel(Session.current.user);
      }
      // Social mode is torn down only when a SocialActionExecutor is active alongside at least one
      // other executor.
      if (Session.current.executor is Networking.SocialActionExecutor && Session.current.numExecutors >= 2) {
        Session.current.DisconnectFriendSocialMode();
      }
      Core.LockExtensions.Lock(SingletonBehaviour<Grid.GridInput>.Instance);
      Core.LockerListExtensions.Lock(lockerControllers, GameUI.Instance.visibilityLocker);
      Core.LockerListExtensions.Lock(lockerControllers, Fade.Instance.VisibleConnectingLock);

      if (!m_isOfficial) {
        base.EnterImpl();
      }
      else {
        m_visitors = new List<VisitorModel>();
        Forward(true, null);
      }
    }

    protected override void LeaveImpl() {
      base.LeaveImpl();
      //ロックフレーム
      Core.LockExtensions.Unlock(SingletonBehaviour<Grid.GridInput>.Instance);
    }

    protected override void Forward(bool ready, Error error = null) {
      // The connecting indicator is released on both success and failure, before the next state or
      // the alert appears.
      Core.LockerListExtensions.Unlock(lockerControllers, Fade.Instance.VisibleConnectingLock);
      if (ready) {
        Core.StateMachineExtensions.State<Main>(manager).Enter<ShowLoginState>(s => s.Setup(m_user, new TemporaryVisitorList(m_visitors), m_isOfficial, m_isRival));
      }
      else {
        PlayerPrefsModel prefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
        SingletonBehaviour<Networking.ApiRequester>.Instance.cityRegion = prefs.region;

        GameUI.Instance.ShowAlertDialog(error, delegate {
          Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
        });
      }
    }
  }

}
