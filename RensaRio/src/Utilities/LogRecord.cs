namespace RensaRio.Utilities
{
    /// <summary>
    /// One log request: its severity and its unformatted message.
    /// </summary>
    public class LogRecord
    {
        public LogRecord(LogSeverity severity, string message)
        {
            Severity = severity;
            Message = message;
        }

        public LogSeverity Severity { get; private set; }

        public string Message { get; private set; }
    }
}
