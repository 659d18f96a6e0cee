using UnityEngine;
using TouchScript.Gestures;
using President;
using President.Views;
using PresidentFoundation.Models;
using ModestTree;
using President.CommandHandlers;

/// <summary>
/// Panel with no members of its own; its behaviour comes from BasicPanel and these attributes.
/// </summary>
[IgnoreWhenNotReady]
[DontLockGridInput()]
[DontLockGameUI()]
[DontUseBlur()]
public class PanelRectStoreSelect : BasicPanel
{
}
