using System;
using System.Collections.Generic;

namespace RensaRio.Collections
{
    /// <summary>
    /// Collection of reference-type items looked up by their own key, raising events after an add
    /// and after a remove.
    /// </summary>
    public class KeyedBucket<TKey, TValue> : LockableKeyedCollection<TKey, TValue> where TValue : class, IKeyedCollectionItem<TKey>
    {
        public event VoidEventHandler<TValue> ValueAdded;
        public event VoidEventHandler<TValue> ValueRemoved;

        protected override void InsertItem(int index, TValue value)
        {
            // The event fires only after the base insert succeeds, so a rejected duplicate key or
            // a locked collection raises nothing.
            base.InsertItem(index, value);

            if (ValueAdded != null)
                ValueAdded(value);
        }

        protected override void RemoveItem(int index)
        {
            // The item is captured before removal because the index no longer refers to it
            // afterwards; it is what the event passes.
            TValue value = this[index];
            base.RemoveItem(index);

            if (ValueRemoved != null)
                ValueRemoved(value);
        }

        /// <summary>
        /// Gets the specified item. Does not force a cast back to the specified type.
        /// Returns null if the item doesn't exist.
        /// </summary>
        /// <param name="key">The item key</param>
        /// <returns>The object</returns>
        public TValue GetValue(TKey key)
        {
            TValue item = null;

            // The base class may not have built its lookup dictionary yet (for example while
            // empty), so a null dictionary just means nothing is found.
            if (Dictionary != null)
                Dictionary.TryGetValue(key, out item);

            return item;
        }

        /// <summary>
        /// Gets the specified item as the given type.
        /// Returns null if the item is not set or cannot be cast.
        /// </summary>
        /// <typeparam name="T">The type of the object requested.</typeparam>
        /// <returns>The object</returns>
        public T GetValue<T>(TKey key) where T : class
        {
            return GetValue(key) as T;
        }

        /// <summary>
        /// Adds the given value element into the bucket collection without overwriting an item of the same key.
        /// </summary>
        /// <param name="value">The item to save</param>
        /// <exception cref="ArgumentException">If an item of the same key already exists</exception>
        public void SetValue(TValue value)
        {
            SetValue(value, false);
        }

        /// <summary>
        /// Adds the given value element into the bucket collection and appropriately handles id conflicts
        /// </summary>
        /// <param name="value">The item to save</param>
        /// <param name="replace">Flag indicating whether or not an item of the same key should be overwritten</param>
        /// <exception cref="ArgumentException">If an item of the same key already exists and replace is false</exception>
        public void SetValue(TValue value, bool replace)
        {
            TKey key = value.GetKeyedCollectionKey();

            // With replace set, the old item is removed first, raising ValueRemoved before
            // ValueAdded fires for the new one.
            if (Dictionary != null && Dictionary.ContainsKey(key))
            {
                if (replace)
                    Remove(key);
                else
                    throw new ArgumentException("There is already an item with the given key");
            }

            // Add still goes through InsertItem, so a locked bucket throws here even when no key
            // conflict exists.
            Add(value);
        }
    }
}
