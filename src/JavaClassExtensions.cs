/*
 * Wraps AndroidJavaClass static calls so the class handle is disposed after its one call and any
 * exception is logged under native and swallowed; the typed forms then return default(T), which is
 * null, 0 or false.
 */
using UnityEngine;
using President;

public static class JavaClassExtensions {
	public static T DisposingCallStatic<T>(this AndroidJavaClass c, string methodName) {
		try {
			return c.CallStatic<T>(methodName);
		} catch(System.Exception e) {
			ExceptionDebugger.DetectUnsupportedException(e);
			Logging.Error("native", e.Message);
			return default(T);
		} finally {
			// Runs on success and failure alike, so the handle is never usable after the call.
			c.Dispose();
		}
	}

	public static T DisposingCallStatic<T>(this AndroidJavaClass c, string methodName, params object[] args) {
		try {
			return c.CallStatic<T>(methodName, args);
		} catch(System.Exception e) {
			ExceptionDebugger.DetectUnsupportedException(e);
			Logging.Error("native", e.Message);
			return default(T);
		} finally {
			c.Dispose();
		}
	}
	
	public static void DisposingCallStatic(this AndroidJavaClass c, string methodName, params object[] args) {
		try {
			c.CallStatic(methodName, args);
		} catch(System.Exception e) {
			ExceptionDebugger.DetectUnsupportedException(e);
			Logging.Error("native", e.Message);
		} finally {
			c.Dispose();
		}
	}
}
