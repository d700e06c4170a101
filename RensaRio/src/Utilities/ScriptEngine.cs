using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;
using RensaRio.Text;

namespace RensaRio.Utilities
{
    /// <summary>
    /// Class responsible for processing scripts. Can run a single command or a script
    /// with multiple newline-separated commands.
    /// </summary>
    public class ScriptEngine
    {
        #region Fields
        /// <summary>
        /// An argument at the start of the text, after any whitespace, is either a quoted word,
        /// which may contain dots and is taken literally, or a bare token, which may begin with a
        /// minus. Anything after the first whitespace is captured as the rest of the arguments and
        /// parsed recursively.
        /// </summary>
        private Regex regexArguments = new Regex(@"^\s*((('(?<string>\w+(\.\w+)*)')|(?<token>-?\w+([\w\.])*))(?<arguments>\s+.*)?)", RegexOptions.Compiled);
        private ScriptScope globals = new ScriptScope();
        private Dictionary<string, ScriptFunction> functions = new Dictionary<string, ScriptFunction>();
        #endregion

        #region Properties
        /// <summary>
        /// Gets the global variable and function scope.
        /// </summary>
        public ScriptScope Globals
        {
            get { return globals; }
        }

        /// <summary>
        /// Gets the list of available script functions.
        /// </summary>
        public Dictionary<string, ScriptFunction> Functions
        {
            get { return functions; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new script engine.
        /// </summary>
        public ScriptEngine()
        {
            // Registration runs for both the engine and the global scope, so the built-in commands
            // and any ScriptFunction methods on the scope share one table.
            RegisterCommands(this);
            RegisterCommands(globals);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Registers commands from a given object instance.
        /// </summary>
        /// <param name="instance">The instance from which to register commands.</param>
        public virtual void RegisterCommands(object instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            MethodInfo[] methodInfo = instance.GetType().GetMethods();

            foreach (MethodInfo info in methodInfo)
            {
                Attribute[] attributes = Attribute.GetCustomAttributes(info);
                ParameterInfo[] parameters = info.GetParameters();
                foreach (Attribute attribute in attributes)
                {
                    if (!(attribute is ScriptFunctionAttribute))
                        continue;

                    ScriptFunctionAttribute scriptFunctionAttribute = attribute as ScriptFunctionAttribute;
                    ScriptFunction scriptFunction = new ScriptFunction(scriptFunctionAttribute.Name, instance, info, scriptFunctionAttribute.Description, scriptFunctionAttribute.Example);
                    // Dictionary.Add throws when a name is already registered, so two instances
                    // exposing the same command name cannot both be registered.
                    functions.Add(scriptFunctionAttribute.Name, scriptFunction);
                }
            }
        }

        /// <summary>
        /// Runs a script with multiple commands, newline-seperated.
        /// </summary>
        /// <param name="script">The script to run.</param>
        /// <returns>A string with the return value of running the script.</returns>
        public virtual object RunScript(string script)
        {
            if (String.IsNullOrEmpty(script))
                throw new ScriptException("Script is empty.");

            object returnValue = null;
            // Lines split only on '\n', with any '\r' removed later by Trim. Blank lines are
            // skipped. Only the value of the last command is returned, and an exception on any line
            // stops the rest of the script.
            string[] lines = script.Split('\n');

            foreach (string currentLine in lines)
            {
                if (currentLine.Trim().Length == 0)
                    continue;
                returnValue = RunLine(currentLine);
            }

            return returnValue;
        }
        
        private object RunLine(string line)
        {
            // The command name is the text before the first space and the rest is passed on as the
            // parameter string.
            line = line.Trim();
            string commandName = null;
            string parameters = null;

            if (line.Contains(' '))
            {
                commandName = line.Substring(0, line.IndexOf(' '));
                parameters = line.Substring(line.IndexOf(' ') + 1);
            }
            else
            {
                commandName = line;
            }

            // Check if the command is a function
            ScriptFunction function;
            if (Functions.TryGetValue(commandName, out function))
            {
                // Fill array with parameters
                object[] stack = new object[function.ParameterInfo.Length];

                // Process string
                ProcessParameters(parameters, stack, function.ParameterInfo, 0);

                // Parameters with no argument supplied are left null in the stack array when the
                // method is invoked.
                return function.Method.Invoke(function.Target, stack);
            }
            else
            {
                // A name that is not a function is read as a variable and its current value
                // returned as a string.
                Scriptable tweakable = globals.GetTweakable(commandName);

                if (tweakable != null)
                {
                    return tweakable.StringValue;
                }
                else
                {
                    throw new ScriptException("No variable or method exists with name '{0}'", commandName);
                }
            }
        }

        private void ProcessParameters(string paramString, object[] stack, ParameterInfo[] types, int count)
        {
            // Recursion stops once every parameter has a value, when the index is out of range, or
            // when no argument text remains.
            if (count >= types.Length || count < 0 || String.IsNullOrEmpty(paramString))
                return;

            Match match = regexArguments.Match(paramString);
            Type type = types[count].ParameterType;
            string data = string.Empty;
            string remainingArguments = string.Empty;

            if (match.Groups["string"].Success)
            {
                data = match.Groups["string"].Value;
                remainingArguments = match.Groups["arguments"].Value;
            }
            else if (match.Groups["token"].Success)
            {
                data = match.Groups["token"].Value;
                // A bare token naming a global variable is replaced by that variable's value;
                // quoting the word keeps it literal.
                Scriptable tweakable = Globals.GetTweakable(match.Groups["token"].Value);

                if (tweakable != null)
                {
                    data = tweakable.StringValue;
                }
            }
            else
            {
                data = paramString.Trim();
            }

            if (match.Groups["arguments"].Success)
            {
                remainingArguments = match.Groups["arguments"].Value;
            }

            try
            {
                // Conversion failures are wrapped in a ScriptException that names the text and the
                // target type.
                stack[count] = XmlStringConverter.ToObject(data, type);
            }
            catch (Exception ex)
            {
                throw new ScriptException(ex, "Unable to convert '{0}' to '{1}'", data, type);
            }

            // Recursion continues with the remaining text, and the captured rest keeps its leading
            // whitespace for the next match.
            if (paramString.Length > 0)
            {
                ProcessParameters(remainingArguments, stack, types, count + 1);
            }
        }
        #region Scripted Commands

        /// <summary>
        /// Returns a string with all available commands.
        /// </summary>
        /// <returns>A string with all available commands.</returns>
        [ScriptFunction(Name = "commands", Description = "Shows all available commands",
            Example = "commands()")]
        public string Help()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(" Listing all commands");
            stringBuilder.AppendLine("===================================|==================================|===================================");
            stringBuilder.AppendLine("=            Command               |             Description          |              Signature           =");
            stringBuilder.AppendLine("===================================|==================================|===================================");

            foreach (KeyValuePair<string, ScriptFunction> entry in Functions)
            {
                stringBuilder.AppendLine(String.Format("= {0,-32} | {1,-32} | {2,-32} ",
                    entry.Value.Path,
                    entry.Value.ShortDescription,
                    entry.Value.Signature));
            }
            stringBuilder.AppendLine("===================================|==================================|===================================");
            stringBuilder.AppendLine(String.Format("{0} commands available.", Functions.Count));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a string with help on a specific command.
        /// </summary>
        /// <param name="commandName">The name of the command to get help with.</param>
        [ScriptFunction(Name = "help", Description = "Shows help for a command",
            Example = "help 'help'")]
        public string HelpCommand(string commandName)
        {
            // A null name is treated as empty and falls through to the not-found message.
            if (commandName == null) commandName = String.Empty;
            commandName = commandName.Trim();

            ScriptFunction function;
            if (Functions.TryGetValue(commandName.Trim(), out function))
            {
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.AppendLine(String.Format("        Name: {0}", function.Path));
                stringBuilder.AppendLine(String.Format(" Description: {0}", function.Description));
                stringBuilder.AppendLine(String.Format("   Signature: {0}", function.Signature));
                stringBuilder.AppendLine(String.Format("     Example: {0}", function.Example));

                return stringBuilder.ToString();
            }
            else
            {
                return String.Format("No help found for command '{0}'.\n{1} ",
                    commandName, "Type 'commands' to get all commands.");
            }
        }
        #endregion
        #endregion
    }
}
