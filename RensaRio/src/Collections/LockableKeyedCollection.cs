using System;
using System.Collections.ObjectModel;

namespace RensaRio.Collections
{
    /// <summary>
    /// Keyed collection whose every mutation path (insert, remove, replace, clear) is refused while
    /// locked; reads and key lookups stay available.
    /// </summary>
    public class LockableKeyedCollection<Tkey, Tvalue> : KeyedCollection<Tkey, Tvalue> where Tvalue : IKeyedCollectionItem<Tkey>
    {
        private bool locked;

        /// <summary>
        /// Only derived types can toggle the lock, so outside callers cannot unlock a collection
        /// they were handed.
        /// </summary>
        protected bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        /// <summary>
        /// Inserts an element into the locked collection at the specified index.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if <see cref="Locked"/> is true.</exception>
        protected override void InsertItem(int index, Tvalue item)
        {
            // The check runs before the base call, so a locked collection throws without touching
            // either the list or the key dictionary.
            CheckLockOnModify();
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Removes the element at the specified index of the locked collection.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if <see cref="Locked"/> is true.</exception>
        protected override void RemoveItem(int index)
        {
            CheckLockOnModify();
            base.RemoveItem(index);
        }

        /// <summary>
        /// Replaces the element at the specified index of the locked collection.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if <see cref="Locked"/> is true.</exception>
        protected override void SetItem(int index, Tvalue item)
        {
            CheckLockOnModify();
            base.SetItem(index, item);
        }

        /// <summary>
        /// Removes all elements of the locked collection.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if <see cref="Locked"/> is true.</exception>
        protected override void ClearItems()
        {
            // Clear is routed through the lock too; otherwise Clear would bypass it and empty a
            // locked collection.
            CheckLockOnModify();
            base.ClearItems();
        }

        /// <summary>
        /// Throws an exception if the collection is locked.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if <see cref="Locked"/> is true.</exception>
        private void CheckLockOnModify()
        {
            if (locked)
                throw new InvalidOperationException("Unable to modify a locked collection");
        }

        /// <summary>
        /// Gets the key referenced in the given value
        /// </summary>
        /// <param name="item">The item to use to retrieve the key</param>
        /// <returns>The key in the value</returns>
        protected override Tkey GetKeyForItem(Tvalue item)
        {
            // The key is read from the item itself, so changing an item's key after insertion
            // leaves the lookup dictionary out of step.
            return item.GetKeyedCollectionKey();
        }
    }
}
