using UnityEngine;
using President.Models;

/// <summary>
/// Global debug switches read elsewhere; changing one affects every caller at once.
/// </summary>
public class PresidentDebugCommands
{
	private static Logger logger = new Logger("debug");

	public static bool IgnoreBuyableCount = false;

	public static bool ignoreError = false;

	/// <summary>
	/// Rate and delay default to zero, so no simulated failures or latency unless set.
	/// </summary>
	public static float networkErrorRate = 0.0f;

	public static float networkDelay = 0.0f;

	/// <summary>
	/// Off by default: the traffic of the debug APIs is traced only when this is set.
	/// </summary>
	public static bool recordNetworkDebugger = false;
}
