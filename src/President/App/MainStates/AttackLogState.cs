/*
 * Requests the login attack log through a single-API state and shows it in a panel with a
 * secretary balloon. The view model's OK, replay and revenge hooks lead to InGameState,
 * ReplayLoginState set up with the entry id, or a revenge-entry request. A successful revenge sets
 * the session flag, advances DoRevengeCondition by one when missions exist, and visits the
 * returned user. A failed one only shows an alert.
 */
using Core;
using President.Models;
using UnityEngine;
using President.Binders;
using System.Linq;
using System.Collections.Generic;
using President.ViewModels;
using President.Models.Apis;
using President.Models.Apis.Attack;
using President.Networking;

namespace President.App.MainStates
{
  public class AttackLogState : SingleApiState<List<AttackLogModel>>
  {
    AttackLogViewModel m_viewModel;
    PrefabHolder<GameObject> m_secretary;

    protected override Api<List<AttackLogModel>> CreateApi()
    {
      // Fetched as the log shown at login.
      return new AttackLog(isLogin:true);
    }

    protected override List<AttackLogModel> CreateDebugResponse()
    {
      // Enumerable.Repeat yields the same dummy object three times, so all three entries share one
      // instance.
      return Enumerable.Repeat(AttackLogModel.CreateDummy(), 3).ToList();
    }

    protected override void HandleResponse(List<AttackLogModel> response)
    {
      m_viewModel = new AttackLogViewModel(response);
      m_viewModel.OnOk = new Command(this.OnOk);
      m_viewModel.OnReplay += id => this.OnReplay(id);
      m_viewModel.OnRevenge += id => this.OnRevenge(id);

      m_basePanel = panels.Show<BasicPanel>("AttackLogPanel", m_viewModel);
      CreateSecretary();
    }

    void CreateSecretary()
    {
      // Hides any balloon from an earlier response before the holder is replaced, so only the
      // newest one shows.
      if(m_secretary != null)
      {
        m_secretary.SetActive(false);
      }
      m_secretary = new PrefabHolder<GameObject>(UnityEngine.Resources.Load("Panels/EventBalloon"), instance =>
      {
        // Parents the balloon to the log panel and resets its local transform so it sits at the
        // panel's origin.
        instance.transform.parent = m_basePanel.transform;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.transform.localScale = Vector3.one;

        var ucc = instance.GetComponent<BindingContext>();
        ucc.SetViewModel(new SecretaryViewModel(false, Session.current.user.company, "Negative"));

        var balloon = instance.GetComponent<EventBalloon>();
        balloon.FadeInBottom();
      }, null);
      m_secretary.SetActive(true);
    }

    void OnOk()
    {
      Enter<InGameState>();
    }

    void OnReplay(int id)
    {
      Enter<ReplayLoginState>(s => s.Setup(id));
    }

    void OnRevenge(int id)
    {
      var api = new AttackRevengeEntry(id);
      api.Request((e,m)=>{
        if(e.hasError){
          GameUI.Instance.ShowAlertDialog(e.message, ()=>{});
        }else{
          if(Session.current.missions != null){
            Session.current.SetFlgDoRevenge();
            Session.current.missions.CheckCondition<DoRevengeCondition>(null, 1);
          }
          SingletonBehaviour<Main>.Instance.State<Main>().Enter<VisitFriendConnectionState>(s=>s.SetUserModel(m, false, true));
        }
      });
    }
  }
}
