/*
 * Compares and equates objects by their Id alone, so they can be sorted or used as dictionary keys
 * by Id.
 */
using System.Collections;
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    public class CSObjectComparer<T> : IComparer<T>, IComparer, IEqualityComparer<T> where T : ICSObject
    {

        public int Compare(T x, T y)
        {
            // A null side counts as Id 0: null against Id 5 gives 0.CompareTo(5), which is
            // negative, and two nulls give 0.
            return x != null ? y != null ? x.Id.CompareTo(y.Id) : x.Id.CompareTo(0) : y != null ? 0.CompareTo(y.Id) : 0;
        }

        public int Compare(object x, object y)
        {
            return Compare(x is T t ? t : default, y is T t2 ? t2 : default);
        }

        public bool Equals(T x, T y)
        {
            // Two nulls are equal, and a null never equals a non-null.
            return x == null ? y == null : y is { } && x.Id == y.Id;
        }

        public int GetHashCode(T obj)
        {
            return obj != null ? obj.Id.GetHashCode() : 0.GetHashCode();
        }
    }
}
