/*
 * An empty BasicPanel subclass that adds only the four attributes.
 */
using UnityEngine;
using President;
using President.Views;

[IgnoreWhenNotReady]
[DontLockGridInput()]
[DontLockGameUI()]
[DontUseBlur()]
public class PanelRectStoreSelect : BasicPanel
{
}
