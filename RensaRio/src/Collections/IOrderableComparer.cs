using System;
using System.Collections.Generic;

namespace RensaRio.Collections
{
    /// <summary>
    /// Compares orderables by Order. Only an item compared with itself is equal, so a binary search
    /// for a new item never finds another item of the same Order and always yields an insertion
    /// point, which lies before the items of equal Order.
    /// </summary>
    public class IOrderableComparer : IComparer<IOrderable>
    {
        public int Compare(IOrderable x, IOrderable y)
        {
            if (ReferenceEquals(x, y))
                return 0;

            int result = x.Order.CompareTo(y.Order);
            return result != 0 ? result : 1;
        }
    }
}
