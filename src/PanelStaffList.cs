using UnityEngine;
using President.Net;
using President.Control;
using President.Net.Response;
using President.Extensions;

/// <summary>
/// Declares no members of its own; all behaviour comes from Panel.
/// </summary>
public class PanelStaffList : Panel {
}
