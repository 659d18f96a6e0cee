/*
 * Product selection panel that exposes an OnSelect item callback; OnClose just hides it.
 */
using UnityEngine;
using President.Views;
using System;
using President.Models;

[UnselectGrid, IgnoreWhenNotReady]
public class PanelProductSelect : BasicPanel
{
    public Action<ItemModel> OnSelect;

    void OnClose()
    {
        Hide();
    }
}
