/*
 * Empty panel subclass whose behavior comes entirely from Panel and its attributes.
 */
using President.Views;
using UnityEngine;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelLobby : Panel
{
    public PanelLobby()
    {
    }
}
