using System;
using System.Collections.Generic;

namespace RensaRio.Collections
{
    /// <summary>
    /// A dictionary of items.
    /// </summary>
    public class Bucket : Dictionary<string, object>
    {
        /// <summary>
        /// Constructs a new Bucket.
        /// </summary>
        public Bucket()
            : base()
        {
        }

        /// <summary>
        /// Gets the specified item. Does not force a cast back to the specified type.
        /// Returns null if the item doesn't exist.
        /// </summary>
        /// <param name="key">The item key</param>
        /// <returns>The object</returns>
        public object GetValue(string key)
        {
            // A missing key leaves item null, so absence and a stored null look the same to the
            // caller.
            object item = null;
            TryGetValue(key, out item);
            return item;
        }

        /// <summary>
        /// Gets the specified item as that type.
        /// Returns null if the item is not set or cannot be cast.
        /// </summary>
        /// <typeparam name="T">The type of the object requested. The assemblyqualifiedname is used as the key. Type cannot be an interface.</typeparam>
        /// <returns>The object</returns>
        public T GetValue<T>() where T : class
        {
            object item = null;
            // Looks up by the exact runtime type's name, so a value stored as a subclass is not
            // found when asking for its base class.
            TryGetValue(typeof(T).AssemblyQualifiedName, out item);
            
            // A present value of the wrong type also yields null rather than throwing.
            return item as T;
        }

        public T GetValue<T>(string key) where T : class
        {
            object item = null;
            TryGetValue(key, out item);

            return item as T;
        }

        /// <summary>
        /// Adds the given object into the dictionary, keyed by its type's assembly qualified name.
        /// </summary>
        /// <param name="value">The item to save</param>
        public void SetValue(object value)
        {
            // Keyed by the object's runtime type; a null value throws here before any key is
            // built.
            SetValue(value.GetType().AssemblyQualifiedName, value, false);
        }

        public void SetValue(string key, object value)
        {
            SetValue(key, value, false);
        }

        /// <summary>
        /// Adds the given object into the dictionary under the given key.
        /// </summary>
        /// <param name="key">The key to save the item under</param>
        /// <param name="value">The item to save</param>
        /// <param name="replace">Flag indicating whether or not an item of the same key should be overwritten</param>
        /// <exception cref="ArgumentException">If an item of the same key already exists and replace is false</exception>
        public void SetValue(string key, object value, bool replace)
        {
            // When replace is false an existing key is left in place, and the following Add throws
            // ArgumentException from the dictionary.
            if (ContainsKey(key))
            {
                if (replace)
                    Remove(key);
            }

            // Dictionary.Add rejects a null key with ArgumentNullException.
            Add(key, value);
        }
    }
}
