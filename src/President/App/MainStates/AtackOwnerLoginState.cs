/*
 * Plays a sound and shows the owner-login attack panel for the user's company, then hides it and
 * moves to AttackResultState once its animation ends.
 */
using UnityEngine;
using President.ViewModels;
using President.Models;

namespace President.App.MainStates
{
  public class AtackOwnerLoginState : PlayingState
  {
    protected override void EnterImpl()
    {
      Singleton<SoundManager>.I.PlaySE("180_e_at_owner_back");
      var viewModel = new AttackOwnerLoginViewModel(Session.current.user.company);
      var panel = panels.Show<PanelAttackOwnerLogin>("AttackOwnerLoginPanel", viewModel);
      // The state advances only through this animation-end callback, and LeaveImpl does no
      // cleanup.
      panel.OnAnimationEnd += Forward;
      m_basePanel = panel;
    }

    void Forward()
    {
      m_basePanel.Hide();
      Enter<AttackResultState>();
    }

    protected override void LeaveImpl()
    {
    }
  }
}
