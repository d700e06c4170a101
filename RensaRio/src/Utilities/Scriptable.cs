using RensaRio.Collections;
using RensaRio.Text;

namespace RensaRio.Utilities
{
    /// <summary>
    /// A named variable that scripts can read, kept in a ScriptScope.
    /// </summary>
    public class Scriptable : IKeyedCollectionItem<string>
    {
        public Scriptable(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }

        /// <summary>
        /// Gets the value in the text form that XmlStringConverter writes and reads.
        /// </summary>
        public string StringValue
        {
            get { return XmlStringConverter.ObjectToString(Value); }
        }

        public string GetKeyedCollectionKey()
        {
            return Name;
        }
    }
}
