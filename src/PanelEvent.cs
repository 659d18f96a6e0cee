/*
 * Declares a panel with no behavior beyond Panel and its attributes.
 */
using President.Models;
using President.Views;
using Message;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelEvent : Panel
{
    public PanelEvent() {}
}
