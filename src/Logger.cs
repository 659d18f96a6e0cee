using System.Diagnostics;

public class Logger
{
    public string category;

    public Logger (string category)
    {
	this.category = category;
    }
    
    public PrefixedLogger Prefix (object obj)
    {
	return new PrefixedLogger (this, string.Format ("{0}", obj));
    }

    [Conditional("TRACE_LOG_ENABLED")]
    public void Trace (string format, params object[] args)
    {
#if TRACE_LOG_ENABLED
	if (Logging.level == Logging.Level.TRACE) {
	    Logging.Trace (category, args.Length > 0 ? string.Format (format, args) : format);
	}
#endif
    }

    [Conditional("DEBUG_LOG_ENABLED")]
    public void Debug (string format, params object[] args)
    {
#if DEBUG_LOG_ENABLED
	if (Logging.level <= Logging.Level.DEBUG) {
	    Logging.Debug (category, args.Length > 0 ? string.Format (format, args) : format);
	}
#endif
    }

    [Conditional("WARNING_LOG_ENABLED")]
    public void Warning (string format, params object[] args)
    {
#if WARNING_LOG_ENABLED
	if (Logging.level <= Logging.Level.WARNING) {
	    Logging.Warning (category, args.Length > 0 ? string.Format (format, args) : format);
	}
#endif
    }

    [Conditional("ERROR_LOG_ENABLED")]
    public void Error (string format, params object[] args)
    {
	if (Logging.level <= Logging.Level.ERROR) {
	    Logging.Error (category, args.Length > 0 ? string.Format (format, args) : format);
	}
    }
}
