/*
 * Empty BasicPanel type marked IgnoreWhenNotReady and UnselectGrid.
 */
using President.Models;
using President.Models.Defs;
using President.Views;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelSecurityOff : BasicPanel { }
