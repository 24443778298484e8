/*
 * Orders and equates migrations by two keys: object type first, then source id. Because the
 * comparer, the equality check and the hash all use those same keys, it works for sorting as well
 * as for hashed sets and dictionaries.
 */
namespace Garvanex.Migration
{
    using System.Collections;
    using System.Collections.Generic;
    using CentralServer;
    using Garvanex.Infrastructure.Utililities;

    public class MigrationComparer : IComparer<IMigration>, IComparer, IEqualityComparer<IMigration>
    {
        static MigrationComparer _default;
        /// <summary>
        /// The shared instance is created on first access and reused after that.
        /// </summary>
        public static MigrationComparer Default => _default ?? (_default = new MigrationComparer());

        public int Compare(object x, object y)
        {
            // An argument that is not an IMigration becomes null and follows the null rules below.
            return Compare(x as IMigration, y as IMigration);
        }

        public int Compare(IMigration x, IMigration y)
        {
            if (x != null)
            {
                if (y != null)
                {
                    var i = x.CSObjectType.CompareTo(y.CSObjectType);
                    return i != 0 ? i : x.Source.Id.CompareTo(y.Source.Id);
                }
                // A null y compares as if it had the default object type and source id 0. For
                // example, an x of the default type with Source.Id 5 compares as greater.
                var j = x.CSObjectType.CompareTo(default(CSObjectTypes));
                return j != 0 ? j : x.Source.Id.CompareTo(0);
            }

            if (y != null)
            {
                var i = default(CSObjectTypes);
                var j = i.CompareTo(y.CSObjectType);
                // This mirrors the case above with the sides swapped, so the comparison stays
                // antisymmetric.
                return j != 0 ? j : 0.CompareTo(y.Source.Id);
            }

            // Two nulls compare as equal.
            return 0;
        }

        public bool Equals(IMigration x, IMigration y)
        {
            if (x == null)
            {
                return y == null;
            }

            return y != null && x.CSObjectType == y.CSObjectType && x.Source.Id == y.Source.Id;
        }

        public int GetHashCode(IMigration obj)
        {
            if (obj != null)
            {
                // Equal migrations share both keys, so they get the same hash.
                return HashHelper.GetHashCode(obj.CSObjectType, obj.Source.Id);
            }
            return HashHelper.GetHashCode(0, 0);
        }
    }
}
