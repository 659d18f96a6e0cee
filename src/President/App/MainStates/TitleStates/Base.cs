/*
 * Base for the title sub-states. Each owns a panel set, hides it on Leave, and forwards network
 * and panel-lock wrappers to the owning TitleState.
 */
using UnityEngine;
using President.ViewModels;

namespace President.App.MainStates.TitleStates {
  public class Base : State<TitleState>, IHasPanels {
    Panels m_panels = new Panels();
    public Panels panels { get { return m_panels; } }

    protected GameUI gameUI { get { return GameUI.Instance; } }

    public override void Leave() {
      // まだ Panel BG が残ってしまうような状況であるのを防ぐ
      panels.Hide();
      base.Leave();
    }

    /// <summary>
    /// Both helpers only delegate to the owning TitleState, which does the work.
    /// </summary>
    public YieldInstruction WithNetwork(YieldInstruction action, System.Action callback = null) {
      return manager.WithNetwork(action, callback);
    }

    public YieldInstruction WithPanelLock(PanelBase panel, YieldInstruction action, System.Action callback = null) {
      return manager.WithPanelLock(panel, action, callback);
    }
  }

}
