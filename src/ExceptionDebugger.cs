using System;

public class ExceptionDebugger
{
	/// <summary>
	/// Executor.Do calls this with every exception it catches. The body is empty.
	/// </summary>
	public static void DetectUnsupportedException(Exception ex)
	{
	}
}
