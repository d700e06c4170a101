using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace RensaRio.Collections
{
    /// <summary>
    /// A collection which forces children to have a specific parent type
    /// and maintains information about the parent/child relationship.
    /// </summary>
    /// <typeparam name="TParent">The type of the parent object</typeparam>
    /// <typeparam name="TChild">The type of the child object</typeparam>
    public abstract class ParentChildCollection<TParent, TChild> : Collection<TChild> where TParent : class
        where TChild : class
    {

        #region Events

        /// <summary>
        /// Triggered after a child is added to the collection.
        /// </summary>
        public event VoidEventHandler<TParent, TChild> ChildAdded;

        /// <summary>
        /// Triggered after a child is removed from the collection.
        /// </summary>
        public event VoidEventHandler<TParent, TChild> ChildRemoved;

        #endregion

        #region Fields

        /// <summary>
        /// The parent object to which this collection belongs.
        /// </summary>
        private TParent parentNode;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new ParentChildCollection.
        /// </summary>
        protected ParentChildCollection(TParent parent)
        {
            // The parent is fixed for the collection's life and every added child is pointed at
            // it, so it must exist.
            if (parent == null)
                throw new ArgumentNullException("parent");

            this.parentNode = parent;
        }

        #endregion

        #region Abstracts

        /// <summary>
        /// When overridden, sets the parent of a given child.
        /// </summary>
        /// <param name="child">The child whose parent should be set</param>
        /// <param name="parent">The parent to set</param>
        protected abstract void SetParent(TChild child, TParent parent);

        /// <summary>
        /// When overridden, gets the parent of a given child
        /// </summary>
        /// <param name="child">The child whose parent should be retrieved</param>
        /// <returns>The parent, or null</returns>
        protected abstract TParent GetParent(TChild child);

        #endregion

        #region Collection Members

        /// <summary>
        /// Clears the collection and removes this item as the parent to all of its children.
        /// </summary>
        protected override void ClearItems()
        {
            // Parent links are cleared before the list is emptied because afterwards the children
            // can no longer be enumerated; no ChildRemoved events are raised on clear.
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
            // Validation runs first, so a null child or one owned by another parent is rejected
            // before the list changes.
            ValidateBeforeAdd(item, this.parentNode);

            base.InsertItem(index, item);
            // The parent is set after insertion, so a SetParent implementation already sees the
            // child in this collection.
            SetParent(item, this.parentNode);

            if (ChildAdded != null)
                ChildAdded(this.parentNode, item);
        }

        /// <summary>
        /// Removes an item in the collection and clears its parent.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            // The child is captured before removal so its parent can be cleared and it can be
            // passed to ChildRemoved.
            TChild child = this[index];

            base.RemoveItem(index);
            SetParent(child, null);

            if (ChildRemoved != null)
                ChildRemoved(this.parentNode, child);
        }

        /// <summary>
        /// Replaces an item in the collection and fixes parent properties.
        /// </summary>
        protected override void SetItem(int index, TChild item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            TChild oldChild = this[index];

            // Assigning the same instance is a no-op; without this check the child would fail its
            // own already-has-parent test.
            if (!ReferenceEquals(oldChild, item))
            {
                // Replacement skips ValidateBeforeAdd, so an override of that method does not
                // apply here; no add or remove events are raised.
                if (GetParent(item) != null)
                    throw new InvalidOperationException(string.Format("Child {0} already has Parent", item));

                base.SetItem(index, item);
                // The outgoing child is detached only after the slot is replaced, then the
                // incoming one is attached.
                SetParent(oldChild, null);
                SetParent(item, this.parentNode);
            }
        }

        #endregion

        /// <summary>
        /// Overridable hook for add-time checks; overrides should keep the null and existing-parent
        /// checks unless calling the base.
        /// </summary>
        protected virtual void ValidateBeforeAdd(TChild child, TParent parent)
        {
            if (child == null)
                throw new ArgumentNullException("item");

            if (GetParent(child) != null)
                throw new InvalidOperationException(string.Format("Child {0} already has Parent", child));
        }
    }
}
