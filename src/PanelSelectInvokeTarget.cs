/*
 * Empty Panel type marked DontUseBlur and DontLockGridInput.
 */
using President.Models;
using President.Views;

[DontUseBlur, DontLockGridInput]
public class PanelSelectInvokeTarget : Panel { }
