/*
 * An equality comparer that lets sets act as keys whatever the order of their items.
 */
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Sets are equal when they hold the same items, in whatever order.
    /// </summary>
    public class SetComparer<T> : IEqualityComparer<ISet<T>>
    {
        public bool Equals(ISet<T> x, ISet<T> y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Membership is decided by SetEquals, which uses the comparer of x.
            return x.SetEquals(y);
        }

        public int GetHashCode(ISet<T> obj)
        {
            if (obj == null)
                return 0;

            // XOR is order-independent, so two sets with the same items hash alike; null items add
            // 0 and an empty set gives 0.
            var hash = 0;
            foreach (var item in obj)
                hash ^= item == null ? 0 : EqualityComparer<T>.Default.GetHashCode(item);
            return hash;
        }
    }
}
