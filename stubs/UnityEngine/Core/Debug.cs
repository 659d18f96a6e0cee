// Stand-in for the Unity engine (UnityEngine.Debug, LogType): writes to standard output and to Application's log callbacks.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Prints messages, type-prefixed except plain logs, to standard output and forwards each to
	/// Application's log callbacks.
	/// </summary>
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static partial class Debug
	{
		// An exception thrown again from the same place each frame is printed once, as the editor's console collapses it.
		static readonly System.Collections.Generic.HashSet<string> s_printed = new System.Collections.Generic.HashSet<string>();

		internal static void Write(LogType type, string message, string stackTrace)
		{
			if (type == LogType.Exception) lock (s_printed) if (!s_printed.Add(stackTrace ?? message)) { Application.RaiseLog(message, stackTrace ?? "", type); return; }
			string prefix = type == LogType.Log ? "" : type + ": ";
			lock (Console.Out) Console.WriteLine(prefix + message);
			Application.RaiseLog(message, stackTrace ?? "", type);
		}

		public static void Log(object message) { Write(LogType.Log, Text(message), null); }
		/// <summary>
		/// Context objects are ignored here.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), null); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception?.GetType().Name + ": " + exception?.Message, exception?.ToString()); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// Does nothing here; Unity pauses the editor.
		/// </summary>
		public static void Break() { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
