/*
 * Keeps a static stack of contexts; currentObject is the top entry's object, or null when the
 * stack is empty, and Logging.Error passes it to the Unity console.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct LoggingContext: IDisposable
{
    public UnityEngine.Object obj;
    private static Stack<LoggingContext> s_contexts = new Stack<LoggingContext> ();

    public static UnityEngine.Object currentObject {
	get { return s_contexts.Count > 0 ? s_contexts.Peek ().obj : null; }
    }
    public LoggingContext(UnityEngine.Object obj)
    {
	this.obj = obj;
    }
    void IDisposable.Dispose()
    {

    }
}
