using System;

namespace RensaRio.Utilities
{
    /// <summary>
    /// Marks a public method that ScriptEngine.RegisterCommands makes callable by Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ScriptFunctionAttribute : Attribute
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Example { get; set; }
    }
}
