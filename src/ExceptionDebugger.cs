using System;

public class ExceptionDebugger
{
	/// <summary>
	/// Executor.Do calls this with every exception it catches. The body is empty.
	/// </summary>
	public static void DetectUnsupportedException(Exception ex)
	{
	}

	/// <summary>
	/// A short text for logs: the exception's type and message, then its stack trace.
	/// </summary>
	public static string BriefInExceptional(Exception ex)
	{
		return string.Format("{0}: {1}\n{2}", ex.GetType().Name, ex.Message, ex.StackTrace);
	}
}
