/*
 * Empty Panel subclass with no members of its own.
 */
using UnityEngine;
using President.Control;

public class PanelStaffList : Panel {
}
