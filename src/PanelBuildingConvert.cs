/*
 * Declares a panel that adds nothing to BasicPanel beyond the HideOthers attribute.
 */
using UnityEngine;
using President.Views;
using President.Models;
using Message;

[HideOthers]
public class PanelBuildingConvert : BasicPanel
{
    public PanelBuildingConvert()
    { }
}
