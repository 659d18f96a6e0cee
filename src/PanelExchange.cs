/*
 * Exchange panel holding serialized references for a scrolling list, its tab prefab, tab size and
 * offset, plus a Type choosing between coin and cash; Close hides it.
 */
using System;
using President.Models;
using President.Grid;
using Message;
using UnityEngine;
using President.Views;

[HideOthers]
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelExchange : Panel
{
    [SerializeField]
    Scroller ExchangeList;

    [SerializeField]
    GameObject ExchangeTabPrefab;

    [SerializeField]
    float ExchangeTabSize;

    [SerializeField]
    Vector3 ExchangeTabOffset;

    public enum ExchangePanelType
    {
        Coin,
        Cash
    }

    public ExchangePanelType Type;


    public void Initialize()
    {
    }

    void Close()
    {
        Hide();
    }
}
