/*
 * Confirmation panel that exposes its serialized message TextMesh through a read-only property.
 */
using President.Models;
using President.Views;
using UnityEngine;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelConfirm : BasicPanel
{
    [SerializeField]
    private TextMesh m_massage;

	public TextMesh massage{get{return m_massage;}}
}
