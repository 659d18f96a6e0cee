/*
 * Holds the multiplayer screen's rank list and log window. Initialize wires the list to the
 * current session and the window to a view model from the log manager. On destroy, the rank list
 * is cleaned up and both camera anchor objects are destroyed.
 */
using President.Models;
using President.UI;
using UnityEngine;

public class MultiUI : MonoBehaviour
{
    [SerializeField]
    tk2dCameraAnchor anchorLeftTop;
    [SerializeField]
    tk2dCameraAnchor anchorTop;

    [SerializeField]
    PvPRankListView pvpRankList;

    [SerializeField]
    MultiPlayLogWindow logWindow;

    public MultiPlayLogWindow LogWindow
    {
        get { return logWindow; }
    }
    public PvPRankListView PvPRankList
    {
        get { return pvpRankList; }
    }
    public void Initialize()
    {
        pvpRankList.Initialize(Session.current);

        logWindow.Initialize(President.SingletonBehaviour<President.Networking.MultiPlayLogManager>.Instance.CreateViewModel());
    }

    void OnDestroy()
    {
        // Unity's bool check on a component is false once it is destroyed, so Cleanup runs only on
        // a live list.
        if (pvpRankList)
        {
            pvpRankList.Cleanup();
        }
        if (anchorLeftTop != null)
        {
            Destroy(anchorLeftTop.gameObject);
            anchorLeftTop = null;
        }
        if (anchorTop != null)
        {
            Destroy(anchorTop.gameObject);
            anchorTop = null;
        }
    }
}
