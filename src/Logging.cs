/*
 * Static log settings and writers; LoggingController overwrites target, level and dontTrim every
 * frame. Only Error writes anything, because the Trace, Debug and Warning bodies are empty.
 */
using UnityEngine;
using System;

public class Logging
{
    public static string target = string.Empty;
    public static Level level = Level.DEBUG;
    public static bool dontTrim = false;
    public enum Level
    {
	TRACE, DEBUG, WARNING, ERROR, NOTHING
    }

    public static readonly string defaultCategory = "default";
    public static string globalContext = string.Empty;

    /* level methods */

    public static void Trace (object obj)
    {
    }

    public static void Trace (string category, object obj)
    {
    }

    public static void Debug (object obj)
    {
    }

    public static void Debug (string category, object obj)
    {
    }

    public static void Warning (object obj)
    {
    }

    public static void Warning (string category, object obj)
    {
    }

    public static void Error (object obj)
    {
	Error (defaultCategory, obj);
    }

    public static void Error (string category, object obj)
    {
	// A message passes when its category begins with target and level is at most ERROR in enum
	// order, so NOTHING silences it. LoggingContext supplies the console context object.
	if (category.StartsWith (target) && level <= Level.ERROR) {
	    UnityEngine.Debug.LogError (Format (category, obj), LoggingContext.currentObject);
	}
    }
	
    #region utility methods

    private static string Format (string category, object obj)
    {
	var message = string.Format ("[{0}{1}] {2}", category, globalContext, obj);
	if (dontTrim) {
	    return message;
	}
	// A message longer than 10000 characters is cut to its first 10000 unless dontTrim is set.
	return message.Length <= 10000 ? message : message.Substring (0, 10000);
    }
    
#endregion
}
