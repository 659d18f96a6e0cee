using System.Diagnostics;

public class PrefixedLogger
{
    Logger m_logger;
    string m_prefix;

    public PrefixedLogger (Logger logger, string prefix)
    {
	m_logger = logger;
	m_prefix = prefix;
    }

    [Conditional("TRACE_LOG_ENABLED")]
    public void Trace (string format, params object[] args)
    {
	var categoryStash = m_logger.category;
	try {
	    m_logger.category = string.Format ("{0}.{1}", categoryStash, m_prefix);
	    m_logger.Trace (format, args);
	} finally {
	    m_logger.category = categoryStash;
	}
    }

    [Conditional("DEBUG_LOG_ENABLED")]
    public void Debug (string format, params object[] args)
    {
	var categoryStash = m_logger.category;
	try {
	    m_logger.category = string.Format ("{0}.{1}", categoryStash, m_prefix);
	    m_logger.Debug (format, args);
	} finally {
	    m_logger.category = categoryStash;
	}
    }

    [Conditional("WARNING_LOG_ENABLED")]
    public void Warning (string format, params object[] args)
    {
	var categoryStash = m_logger.category;
	try {
	    m_logger.category = string.Format ("{0}.{1}", categoryStash, m_prefix);
	    m_logger.Warning (format, args);
	} finally {
	    m_logger.category = categoryStash;
	}
    }

    [Conditional("ERROR_LOG_ENABLED")]
    public void Error (string format, params object[] args)
    {
#if ERROR_LOG_ENABLED
	var categoryStash = m_logger.category;
	try {
	    m_logger.category = string.Format ("{0}.{1}", categoryStash, m_prefix);
	    m_logger.Error (format, args);
	} finally {
	    m_logger.category = categoryStash;
	}
#endif
    }
}
