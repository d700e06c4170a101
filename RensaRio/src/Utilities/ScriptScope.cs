using RensaRio.Collections;

namespace RensaRio.Utilities
{
    /// <summary>
    /// The variables a script can read, keyed by name. A program adds them with SetValue.
    /// </summary>
    public class ScriptScope : KeyedBucket<string, Scriptable>
    {
        /// <summary>
        /// Gets the variable of that name, or null.
        /// </summary>
        public Scriptable GetTweakable(string name)
        {
            return GetValue(name);
        }
    }
}
