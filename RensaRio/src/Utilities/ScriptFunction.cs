using System;
using System.Linq;
using System.Reflection;

namespace RensaRio.Utilities
{
    /// <summary>
    /// A registered script command: the method and the instance it is invoked on, with its help
    /// texts.
    /// </summary>
    public class ScriptFunction
    {
        private const int ShortDescriptionLength = 32;

        public ScriptFunction(string path, object target, MethodInfo method, string description, string example)
        {
            Path = path;
            Target = target;
            Method = method;
            Description = description ?? String.Empty;
            Example = example ?? String.Empty;
            ParameterInfo = method.GetParameters();
        }

        /// <summary>
        /// Gets the name the command is called by.
        /// </summary>
        public string Path { get; private set; }

        public object Target { get; private set; }

        public MethodInfo Method { get; private set; }

        public ParameterInfo[] ParameterInfo { get; private set; }

        public string Description { get; private set; }

        public string Example { get; private set; }

        /// <summary>
        /// Gets the description cut to fit the command table's column.
        /// </summary>
        public string ShortDescription
        {
            get
            {
                return Description.Length <= ShortDescriptionLength ? Description
                    : Description.Substring(0, ShortDescriptionLength - 3) + "...";
            }
        }

        /// <summary>
        /// Gets the call form, such as "String help(String commandName)".
        /// </summary>
        public string Signature
        {
            get
            {
                return String.Format("{0} {1}({2})", Method.ReturnType.Name, Path,
                    String.Join(", ", ParameterInfo.Select(p => p.ParameterType.Name + " " + p.Name)));
            }
        }
    }
}
