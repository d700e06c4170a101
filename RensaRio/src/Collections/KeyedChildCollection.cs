using System;
using System.Collections.ObjectModel;

namespace RensaRio.Collections
{
    /// <summary>
    /// A collection which forces children to have a specific parent type, 
    /// and which maintains bidirectional references.
    /// </summary>
    /// <typeparam name="TParent">The type of the parent object</typeparam>
    /// <typeparam name="TChild">The type of the child object</typeparam>
    public abstract class KeyedChildCollection<TKey, TParent, TChild> : KeyedCollection<TKey, TChild>
        where TParent : class
        where TChild : class
    {

        #region Fields

        /// <summary>
        /// The parent object to which this collection belongs.
        /// </summary>
        private TParent parentNode;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new KeyedChildCollection.
        /// </summary>
        protected KeyedChildCollection(TParent parent)
        {
            // Unlike ParentChildCollection, a null parent is accepted, in which case inserted
            // children get a null parent and stay unowned.
            parentNode = parent;
        }

        #endregion

        #region Abstracts

        protected abstract TParent GetParent(TKey key);

        /// <summary>
        /// When overridden, gets the parent of a given child
        /// </summary>
        /// <param name="child">The child whose parent should be retrieved</param>
        /// <returns>The parent, or null</returns>
        protected abstract TParent GetParent(TChild child);

        /// <summary>
        /// When overridden, sets the parent of a given child.
        /// </summary>
        /// <param name="child">The child whose parent should be set</param>
        /// <param name="parent">The parent to set</param>
        protected abstract void SetParent(TChild child, TParent parent);

        #endregion

        #region Collection Members

        /// <summary>
        /// Clears the collection and removes this item as the parent to all of its children.
        /// </summary>
        protected override void ClearItems()
        {
            // Need to remove the parents, otherwise the children end up with invalid objects in memory
            foreach (TChild child in this)
            {
                SetParent(child, null);
            }

            base.ClearItems();
        }

        /// <summary>
        /// Inserts an item into the collection and sets its parent.
        /// </summary>
        protected override void InsertItem(int index, TChild item)
        {
            // A child is accepted only when unowned, so one object cannot sit in two collections
            // at once through this path.
            if (item == null)
                throw new ArgumentNullException("item");

            if (GetParent(item) != null)
                throw new InvalidOperationException("Child already has parent");

            // Base insertion also registers the child's key; a duplicate key throws there, before
            // the parent is set.
            base.InsertItem(index, item);
            SetParent(item, parentNode);
        }

        /// <summary>
        /// Removes an item in the collection and clears its parent.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            TChild child = this[index];

            // Removing from the base also drops the key entry, so the child's parent is cleared
            // only once it is fully gone.
            base.RemoveItem(index);

            SetParent(child, null);
        }

        /// <summary>
        /// Replaces an item in the collection and fixes parent properties.
        /// </summary>
        protected override void SetItem(int index, TChild item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            TChild oldChild = this[index];

            // Same instance means nothing to change, and avoids tripping the already-has-parent
            // check on itself.
            if (!ReferenceEquals(oldChild, item))
            {
                if (GetParent(item) != null)
                    throw new InvalidOperationException("Child already has parent");

                // Base SetItem updates the key mapping when the new child's key differs from the
                // old one.
                base.SetItem(index, item);

                SetParent(oldChild, null);
                // The new child is attached last, after the old one has been released.
                SetParent(item, parentNode);
            }
        }

        #endregion
    }
}
