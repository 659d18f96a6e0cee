using President.Localizable;
using President.Models;
using President.Net;
using President.Scripts.App;
using President.Views;

/// <summary>
/// Declares no members; only the two attributes set it apart from Panel.
/// </summary>
[DontUseBlur, DontLockGridInput]
public class PanelSelectInvokeTarget : Panel { }
