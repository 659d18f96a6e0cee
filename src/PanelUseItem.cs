/*
 * Panel that runs BuildingsShow as it is shown. UseItem and Close both end in Hide, and Update
 * defers to the base panel.
 */
using UnityEngine;

using President.Models.Defs;

public class PanelUseItem : Panel {
  public GameObject m_BtnBack;
  public GameObject m_BtnOK;
  public Scroller   m_BuildingList;

  public GameObject m_BuildingTab;

  protected override void OnPanelShowing() {
    BuildingsShow();
  }

  protected override void Update() {
    base.Update();
  }

  private void BuildingsShow() {
    
  }

  private void UseItem() {
    Close();
  }

  private void Close() {
    Hide();
  }
}
