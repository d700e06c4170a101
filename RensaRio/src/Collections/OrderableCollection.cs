namespace RensaRio.Collections
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// A generic collection of items which are sorted according to their Order cardinality.
    /// </summary>
    /// <remarks>
    /// Each item added to this collection notifies this collection when its value for Order property has changed.
    /// This collection then reacts accordingly by sorting the updateables by their update order.
    /// An ordered collection keeps track of its items and also of their ordered index. 
    /// It supplies a readonly ordered collection to be used from outside, as enumeration can after all not be done otherwise.
    /// A regular list does not observe its items, so that order-changes are not observed.
    /// </remarks>
    public class OrderableCollection<T> : Collection<T> where T : class, IOrderable
    {
        /// <summary>
        /// Indicates that an orderable was added to this collection.
        /// </summary>
        /// <remarks>
        /// This event is invoked when the collection is modified.
        /// </remarks>
        public event EventHandler<OrderedCollectionEventArgs> OrderableAdded;

        /// <summary>
        /// Indicates that an orderable was removed from this collection.
        /// </summary>
        /// <remarks>
        /// This event is invoked when the collection is modified.
        /// </remarks>
        public event EventHandler<OrderedCollectionEventArgs> OrderableRemoved;

        /// <summary>
        /// Kept in step with the base list by the constructor's handlers; only items added through
        /// this collection and not null are in it.
        /// </summary>
        private List<T> orderedItems;
        private IOrderableComparer comparer = new IOrderableComparer();
        /// <summary>
        /// A read-only view over orderedItems, so callers see each re-sort without a copy and
        /// cannot change the order themselves.
        /// </summary>
        private ReadOnlyCollection<T> readonlyItems;

        /// <summary>
        /// Gets the ordered items in this collection.
        /// </summary>
        public ReadOnlyCollection<T> OrderedItems
        {
            get
            {
                return readonlyItems;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderableCollection{T}"/> class.
        /// </summary>
        public OrderableCollection()
        {
            // The read-only view wraps this instance, so orderedItems must never be replaced by
            // another list.
            orderedItems = new List<T>();
            readonlyItems = new ReadOnlyCollection<T>(orderedItems);
            // The collection subscribes to its own events first, so handlers added later by
            // callers already see the updated ordered list.
            OrderableAdded += new EventHandler<OrderedCollectionEventArgs>(OnUpdateableAdded);
            OrderableRemoved += new EventHandler<OrderedCollectionEventArgs>(OnUpdateableRemoved);
        }

        private void OnUpdateableAdded(object sender, OrderedCollectionEventArgs e)
        {
            T item = e.Item as T;

            if (item != null)
            {
                // A non-negative result means the comparer found a match; in that case the item is
                // neither inserted nor subscribed.
                int index = orderedItems.BinarySearch(item, comparer);

                if (index < 0)
                {
                    // The complement of a negative result is the insertion point, e.g. -3 becomes
                    // 2.
                    index = ~index;

                    // Find last item with the same order which shall be placed after the new item.
                    while (index < orderedItems.Count && orderedItems[index].Order == item.Order)
                    {
                        // Moving past items of equal Order puts the new item after them, so equal
                        // items stay in the order they were added. With orders 1, 2, 2, 3 a new 2
                        // goes to index 3.
                        index++;
                    }

                    orderedItems.Insert(index, item);
                    // The item is subscribed only after it is in the list, so an Order change
                    // always finds it there to remove.
                    item.OrderChanged += OrderableOrderChanged;
                }
            }
        }

        private void OnUpdateableRemoved(object sender, OrderedCollectionEventArgs e)
        {
            T item = e.Item as T;
            if (item != null)
            {
                // The item is unsubscribed here so a removed item can no longer re-sort this list.
                orderedItems.Remove(item);
                item.OrderChanged -= OrderableOrderChanged;
            }
        }

        private void OrderableOrderChanged(object sender, EventArgs e)
        {
            // Only items added through this collection subscribe this handler, so sender is one of
            // them.
            T item = sender as T;

            // The item is taken out first so the search cannot land on its own stale position.
            orderedItems.Remove(item);
            int index = orderedItems.BinarySearch(item, comparer);

            if (index < 0)
            {
                index = ~index;

                // Find last item with the same order which shall be placed after the new item.
                while (index < orderedItems.Count && orderedItems[index].Order == item.Order)
                    {
                        index++;
                    }

                // The item stays subscribed; only its position changes.
                orderedItems.Insert(index, item);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Removal events are raised while the items are still in the base list, so handlers
            // can still read them and unsubscribe before the list is emptied.
            for (int i = 0; i < Count; i++)
            {
                OnOrderableRemoved(new OrderedCollectionEventArgs(this[i]));
            }

            base.ClearItems();
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, T item)
        {
            // The same instance may appear only once; a second add would insert and subscribe it
            // twice.
            if (IndexOf(item) != -1)
            {
                throw new ArgumentException("Cannot add same Orderable multiple times");
            }

            base.InsertItem(index, item);

            // A null item is stored in the base list but never appears in OrderedItems.
            if (item != null)
            {
                OnOrderableAdded(new OrderedCollectionEventArgs(item));
            }
        }

        /// <summary>
        /// Raises the OrderableRemoved event.
        /// </summary>
        /// <param name="eventArgs">The OrderedCollectionEventArgs object to be passed to the invoked event handlers.</param>
        private void OnOrderableRemoved(OrderedCollectionEventArgs eventArgs)
        {
            if (OrderableRemoved != null)
            {
                OrderableRemoved(this, eventArgs);
            }
        }

        /// <summary>
        /// Raises the OrderableAdded event.
        /// </summary>
        /// <param name="eventArgs">The OrderedCollectionEventArgs object to be passed to the invoked event handlers.</param>
        private void OnOrderableAdded(OrderedCollectionEventArgs eventArgs)
        {
            if (OrderableAdded != null)
            {
                OrderableAdded(this, eventArgs);
            }
        }

        /// <summary>
        /// Removes an item from the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be removed.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal, because the index no longer refers to it
            // afterwards.
            T item = this[index];

            base.RemoveItem(index);

            if (item != null)
            {
                OnOrderableRemoved(new OrderedCollectionEventArgs(item));
            }
        }

        /// <summary>
        /// Sets the item at the specified index to the specified value.
        /// </summary>
        /// <param name="index">The index of the item to replace.</param>
        /// <param name="item">The item to be placed in the specified index.</param>
        protected override void SetItem(int index, T item)
        {
            // Replacing an item would bypass the add and remove events, so the ordered list would
            // fall out of step.
            throw new NotSupportedException("Cannot set items into collection.");
        }        
    }
}
