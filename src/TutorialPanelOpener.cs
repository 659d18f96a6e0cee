/*
 * When OnOpen is called, switches the app's main state machine into SimplePanelState, set up with
 * the panel named in m_panelName.
 */
using UnityEngine;

using President.App.MainStates;
public class TutorialPanelOpener : MonoBehaviour {

    [SerializeField]
    string m_panelName;

    void OnOpen() {
        Core.StateMachineExtensions.State<President.App.Main>(President.App.Main.Instance)
          .Enter<SimplePanelState>(state => state.Setup<Panel>(m_panelName, null));
    }

}
