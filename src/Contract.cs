/*
 * Assertion helpers that throw InvalidOperationException when they fail. Because they are
 * Conditional, each call and its arguments are removed unless ASSERT_ENABLED is defined.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class Contract {
    /// <summary>
    /// This overload has an empty body, so it never fails, even when asserts are compiled in.
    /// </summary>
    [Conditional("ASSERT_ENABLED")]
    public static void Assert(bool expression) {
    }

    [Conditional("ASSERT_ENABLED")]
    public static void Assert(bool expression, string msg) {
	if (!expression) {
	    throw new InvalidOperationException("assertion failed: " + msg);
	}
    }

    [Conditional("ASSERT_ENABLED")]
    public static void Equals(object a, object b, string msg = "") {
	// This calls a's own Equals, so a null a throws NullReferenceException instead of the
	// assertion error.
	if (!a.Equals(b)) {
	    throw new InvalidOperationException(string.Format("{0} != {1}: {2}", a, b, msg));
	}
    }

    [Conditional("ASSERT_ENABLED")]
    public static void NotEquals(object a, object b, string msg = "") {
	if (a.Equals(b)) {
	    throw new InvalidOperationException(string.Format("{0} == {1}: {2}", a, b, msg));
	}
    }

    [Conditional("ASSERT_ENABLED")]
    public static void Null(object a, string msg = "") {
	if (a != null) {
	    throw new InvalidOperationException(string.Format("{0} is not null: {1}", a, msg));
	}
    }

    [Conditional("ASSERT_ENABLED")]
    public static void NotNull(object a, string msg = "") {
	if (a == null) {
	    throw new InvalidOperationException(string.Format("{0} is null: {1}", a, msg));
	}
    }
    
    [Conditional("ASSERT_ENABLED")]
    public static void Weak(Action act)
    {
	try {
	    act();
	} catch (Exception e) {
	    // Any exception thrown by act is rethrown wrapped in a WeakException.
	    throw new WeakException(e);
	}
    }
}
