/*
 * Map panel whose Multi, Friend and Invite methods only raise events for listeners to open the
 * PvP, friend-list or friend-invite views; OnClose asks for the panel to close.
 */
using UnityEngine;
using System;
using President;
using President.App;
using Core;
using President.Models;
using President.Grid;
using President.Models.Defs;
using President.Views;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelMap : BasicPanel {
    /// <summary>
    /// Each event starts with an empty delegate, so raising it with no subscribers does not throw.
    /// </summary>
    public event Action OnShowPvp = delegate { };
    public event Action OnShowFriendList = delegate { };
    public event Action OnShowFriendInvite = delegate { };

    void OnClose() {
        RequestClose();
    }

    public void Multi() {
        OnShowPvp();
    }

    public void Friend() {
        OnShowFriendList();
    }

    public void Invite() {
        OnShowFriendInvite();
    }
}
