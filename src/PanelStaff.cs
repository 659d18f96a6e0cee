/*
 * Empty panel type marked obsolete as an error, so any use fails to compile.
 */
using UnityEngine;

[System.Obsolete("obsolete", true)]
public class PanelStaff : Panel {
}
