namespace RensaRio.Utilities
{
    /// <summary>
    /// Provides the required data packing for message handling of the LogWrite event.
    /// </summary>
    /// <param name="formattedMessage">The pre-formatted message to write</param>
    /// <param name="logRecord">The original log request with additional metadata.</param>
    public delegate void LogWriteHandler(string formattedMessage, LogRecord logRecord);
}
