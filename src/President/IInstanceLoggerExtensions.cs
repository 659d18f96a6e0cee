using System.Diagnostics;

namespace President {
    public static class IInstanceLoggerExtensions
    {
	[Conditional("TRACE_LOG_ENABLED")]
	public static void Trace(this IInstanceLogger logger, string obj, params object[] args)
	{
#if TRACE_LOG_ENABLED
	    logger.logger.Trace(string.Format("[{0}]", logger) + obj, args);
#endif
	}

	[Conditional("DEBUG_LOG_ENABLED")]
	public static void Debug(this IInstanceLogger logger, string obj, params object[] args)
	{
#if DEBUG_LOG_ENABLED
	    logger.logger.Debug(string.Format("[{0}]", logger) + obj, args);
#endif
	}

	[Conditional("WARNING_LOG_ENABLED")]
	public static void Warning(this IInstanceLogger logger, string obj, params object[] args)
	{
#if WARNING_LOG_ENABLED
	    logger.logger.Warning(string.Format("[{0}]", logger) + obj, args);
#endif
	}

	[Conditional("ERROR_LOG_ENABLED")]
	public static void Error(this IInstanceLogger logger, string obj, params object[] args)
	{
	    logger.logger.Error (string.Format("[{0}]", logger) + obj, args);
	}
    }
}
