namespace RensaRio.Utilities
{
    /// <summary>
    /// Defines the severities of log events.
    /// </summary>
    public enum LogSeverity
    {
        /// <summary>
        /// Logging of debug messages. Useful for development and debugging features.
        /// </summary>
        Debug = 1,

        /// <summary>
        /// Informational message such as standard start-up information or low-level operation details.
        /// </summary>
        Info = 2,

        /// <summary>
        /// High-level status messages such as saving, loading, server info, and others. Provides vital status information.
        /// </summary>
        Status = 4,

        /// <summary>
        /// Non-terminating warning messages indicating latent issues or minor faiures.
        /// </summary>
        Warning = 8,

        /// <summary>
        /// Error messages indicating issues that are not application-terminating.
        /// </summary>
        Error = 16,

        /// <summary>
        /// Messages that indicate high-severity issues that can lead to instability, termination of the game, or other severe issues.
        /// </summary>
        Critical = 32,

        /// <summary>
        /// Mesages that indicate terminating issues that will cause the game to exit immediately.
        /// </summary>
        Fatal = 64
    }
}
