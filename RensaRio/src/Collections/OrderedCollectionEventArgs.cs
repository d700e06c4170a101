using System;

namespace RensaRio.Collections
{
    /// <summary>
    /// Names the orderable that was added to or removed from an OrderableCollection.
    /// </summary>
    public class OrderedCollectionEventArgs : EventArgs
    {
        private IOrderable item;

        public OrderedCollectionEventArgs(IOrderable item)
        {
            this.item = item;
        }

        /// <summary>
        /// Gets the orderable the event is about.
        /// </summary>
        public IOrderable Item
        {
            get { return item; }
        }
    }
}
