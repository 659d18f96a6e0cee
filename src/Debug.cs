/*
 * Stands in for UnityEngine.Debug in code outside a namespace and routes messages to Logging under
 * its default category; the arg parameters are ignored. Without LOG_ENABLED, only Log and Break
 * remain.
 */
using UnityEngine;
using System.Diagnostics;
using System.Runtime.CompilerServices;

public class Debug 
{
    public static void Log (object obj, object arg = null, bool enableJsonFormatter = false)
    {
	Logging.Debug (Logging.defaultCategory, obj);
    }
    
    [Conditional("LOG_ENABLED")]
    public static void LogWarning (object obj, object arg = null)
    {
	Logging.Warning (Logging.defaultCategory, obj);
    }

    [Conditional("LOG_ENABLED")]
    public static void LogError (object obj, object arg = null)
    {
	Logging.Error (obj);
    }

    [Conditional("LOG_ENABLED")]
    public static void DrawLine (Vector3 start, Vector3 end, Color color)
    {
	UnityEngine.Debug.DrawLine (start, end, color);
    }

    public static void Break ()
    {
	UnityEngine.Debug.Break ();
    }
}
