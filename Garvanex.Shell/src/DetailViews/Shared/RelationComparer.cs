using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared
{
    /// <summary>
    /// Orders relations by parent id, then child id, so sets of relations hold each edge once
    /// whatever instance carries it.
    /// </summary>
    public sealed class RelationComparer : IComparer<Relation>
    {
        public static readonly RelationComparer Default = new RelationComparer();

        public int Compare(Relation x, Relation y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            var result = x.ParentId.CompareTo(y.ParentId);
            return result != 0 ? result : x.ChildId.CompareTo(y.ChildId);
        }
    }
}
