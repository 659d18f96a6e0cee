/*
 * Ends an attack by recording the total damage and whether any head-office building is still
 * attackable. It then cleans up the attacker controller and disposes the session, and shows the
 * result panel. Pseudo sessions complete the login's scene for the login user locally and build a
 * tutorial reward. Other sessions wait for pending actions under global and connecting locks, then
 * send AttackFinish and show the returned model. OK pops the sound state pushed when the panel
 * appeared and returns to single play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using President.Binders;
using President.Models;
using President.Models.Apis.Attack;
using President.Models.Defs;
using President.ViewModels;

namespace President.App.MainStates
{
  public class AttackResultState : PlayingState
  {
    AttackResultViewModel m_viewModel;
    int m_attackedCount;
    int m_buildingCountMax;
    bool m_isAttackedHeadOffice;

    private PseudoAttackLoginModel login
    {
      get{ return Session.current.sourceLoginModel as PseudoAttackLoginModel; }
    }

    protected override void EnterImpl()
    {
      Native.TrackAdjustAttackOtherCities();
      StartCoroutine(Process());
    }

    protected override void LeaveImpl()
    {
      if(Session.current.isPseudo)
      {
        // Only pseudo sessions unset the default time provider on leaving.
        TimeProvider.UnsetDefaultProvider();
      }
    }

    IEnumerator Process()
    {
      m_attackedCount = Singleton<AttackerController>.I.totalDamage;
      m_buildingCountMax = 100;
      // True when the current user has no head-office building left among its attackables.
      m_isAttackedHeadOffice = !Session.current.buildings.attackables[Session.current.user].HasAttackableBuildings(AttackerAttackableTypes.HEAD_OFFICE);
      // Damage and head-office state are captured before CleanUp and Dispose run.
      Singleton<AttackerController>.I.CleanUp();

      Session.current.Dispose();

      if(Session.current.isPseudo)
      {
        var scene = this.login.scene;
        var loginUser = SingletonBehaviour<Main>.Instance.loginUserModel;
        // Push and Pop bracket the scene completion and the wait on the current user's executor.
        Session.current.PushUser(loginUser);
        UserActionExecutions.Execute<CompleteSceneAction>(SingletonBehaviour<Main>.Instance.loginUserModel, new CompleteSceneAction(scene));
        yield return StartCoroutine(Session.current.user.executor.WaitForActionsComplete());
        Session.current.PopUser();
        ShowPanel(AttackFinishModel.CreateTutorialReward(scene, m_buildingCountMax));
      }
      else
      {
        lockerControllers.Lock(PanelBase.GlobalLock);
        lockerControllers.Lock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
        yield return StartCoroutine(Session.current.executor.WaitForActionsComplete());
        lockerControllers.Unlock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
        lockerControllers.Unlock(PanelBase.GlobalLock);
        var api = new AttackFinish(Session.current.userAttackId, m_buildingCountMax, m_attackedCount, m_isAttackedHeadOffice);
        ProcessApi<AttackFinishModel>(api, model => {
          ShowPanel(model);
        });
      }
    }

    public void ShowPanel(AttackFinishModel model)
    {
      // Overwrites the model's count with the same 100 used for AttackFinish and the tutorial
      // reward.
      model.attackableCount = m_buildingCountMax;

      Singleton<SoundManager>.I.Push();

      m_viewModel = new AttackResultViewModel(model);
      m_viewModel.OnOk += GoHome;
      var panel = panels.Show<PanelAttackResult>("AttackResultPanel", m_viewModel);
      panel.SetStars(model.stars);
      m_basePanel = panel;
    }

    public void GoHome()
    {
      Singleton<SoundManager>.I.Pop();
      this.GoToSingle();
    }
  }
}
