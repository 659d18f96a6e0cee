/*
 * Confirmation panel that shows a message and offers either a pair of build choices or a single
 * centred OK button. Each choice hides the panel first and raises its event once hiding finishes.
 */
using UnityEngine;
using System;
using President;
using President.App;
using Core;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Views;

public class PanelPresentConfirm : Panel {
#region Param

    [SerializeField] TextMesh m_message = null;
    [SerializeField] GameObject[] m_buildable = null;
    [SerializeField] GameObject m_centerOk = null;

    public string message { set { TextMeshUtility.SetText(m_message, value, string.Empty); } }

    public event Action OnOk = delegate {};
    public event Action OnBuildImmediately = delegate {};

#endregion

#region Properties

    GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; }}

#endregion



#region Inspector
    /// <summary>
    /// Exactly one layout is visible: when buildable is true, every object in m_buildable is shown
    /// and m_centerOk is hidden; when false, the reverse.
    /// </summary>
    public void SetButton(bool buildable) {

        foreach(var button in m_buildable) {
            button.SetActive(buildable);
        }
        m_centerOk.SetActive(!buildable);
    }

    void Ok() {
        // The handler is attached before Hide so that OnOk fires only after the panel has finished
        // hiding.
        PanelHided += delegate {
            OnOk();
        };
        Hide();
    }

    public void BuildingModify(Button btn = null) {
        PanelHided += delegate {
            OnBuildImmediately();
        };
        
        Hide();
    }
#endregion
}
