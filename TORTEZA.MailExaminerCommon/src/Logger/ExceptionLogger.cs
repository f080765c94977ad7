namespace Logger
{
    /// <summary>
    /// The exception logger under the name the writers and readers use; it logs like
    /// Reader.ExceptionLogger.ExceptionLogger.
    /// </summary>
    public class ExceptionLogger : Reader.ExceptionLogger.ExceptionLogger
    {
        public ExceptionLogger(string p_strLoggerName) : base(p_strLoggerName)
        {
        }
    }
}
