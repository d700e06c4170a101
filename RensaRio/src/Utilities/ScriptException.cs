using System;

namespace RensaRio.Utilities
{
    /// <summary>
    /// Raised by the ScriptEngine for a script it cannot run; the message is built with
    /// String.Format.
    /// </summary>
    public class ScriptException : Exception
    {
        public ScriptException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }

        public ScriptException(Exception innerException, string format, params object[] args)
            : base(String.Format(format, args), innerException)
        {
        }
    }
}
