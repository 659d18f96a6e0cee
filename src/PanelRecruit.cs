/*
 * Empty panel marked obsolete as an error, so any use of it fails to compile.
 */
using UnityEngine;
using System;
using President.Views;

[Obsolete("obsolete", true)]
public class  PanelRecruit : Panel
{
	

}
