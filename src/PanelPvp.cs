/*
 * PvP mode picker whose Single and Multi methods only raise the matching event for listeners.
 */
using UnityEngine;
using System;
using President;
using President.Views;
using Core;
using President.Models;
using President.Grid;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPvp : BasicPanel {

    public Button singleButton;
    public Button multiButton;

    public event Action OnSingle = delegate { };
    public event Action OnMulti = delegate { };

    public void Single() {
        OnSingle();
    }

    public void Multi() {
        OnMulti();
    }
}
