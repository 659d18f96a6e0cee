/*
 * Declares an empty Panel subclass that gets its behavior from Panel and its two attributes.
 */
using UnityEngine;
using President.Models;

using President.Views;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelChoose : Panel
{
}
