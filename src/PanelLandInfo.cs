/*
 * Empty panel marked obsolete as an error, so any use fails compilation.
 */
using President.Models.Defs;
using UnityEngine;

[System.Obsolete("obsolete", true)]
public class PanelLandInfo : Panel
{
	public PanelLandInfo()
	{
	}
}
