using System;
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// Mutable node of the <see cref="UiResourceCache"/> graph. Resource stays null while only
    /// relations have named the id.
    /// </summary>
    public class UiResource
    {
        public UiResource(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public Resource Resource { get; set; }

        public List<UiRelation> Children { get; } = new List<UiRelation>();

        public List<UiRelation> Parents { get; } = new List<UiRelation>();
    }

    /// <summary>
    /// Edge of the <see cref="UiResourceCache"/> graph.
    /// </summary>
    public class UiRelation
    {
        public UiRelation(Relation relation, UiResource parent, UiResource child)
        {
            Relation = relation;
            Parent = parent;
            Child = child;
        }

        public int Id => Relation.Id;

        public Relation Relation { get; set; }

        public UiResource Parent { get; }

        public UiResource Child { get; }
    }

    /// <summary>
    /// Immutable snapshot entry of a graph node: its resource and the ids of its neighbours.
    /// </summary>
    public class UiResourceSlim
    {
        public UiResourceSlim(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public Resource Resource { get; set; }

        public int[] Children { get; set; } = Array.Empty<int>();

        public int[] Parents { get; set; } = Array.Empty<int>();
    }

    /// <summary>
    /// Default display order of resources: by type, then title (case-insensitive, current
    /// culture), then id, so two distinct resources never compare equal.
    /// </summary>
    public class ResourceComparer : IComparer<Resource>
    {
        public static readonly ResourceComparer Default = new ResourceComparer();

        public int Compare(Resource x, Resource y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            var c = x.Type.CompareTo(y.Type);
            if (c != 0)
                return c;
            c = string.Compare(x.Title, y.Title, StringComparison.CurrentCultureIgnoreCase);
            if (c != 0)
                return c;
            return x.Id.CompareTo(y.Id);
        }
    }

    [Flags]
    public enum RecordState
    {
        None = 0,
        Created = 1,
        IsCreated = Created,
        Updated = 2,
        IsUpdated = Updated,
    }

    /// <summary>
    /// Raised when the server data held by a session changed.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        public DataChangedEventArgs(IReadOnlyCollection<CSObjectTypes> objectTypes, bool reset)
        {
            ObjectTypes = objectTypes;
            Reset = reset;
        }

        public IReadOnlyCollection<CSObjectTypes> ObjectTypes { get; }

        /// <summary>
        /// True when everything was reloaded, not just some types.
        /// </summary>
        public bool Reset { get; }
    }

    internal static class Utils
    {
        private static int _cookie;

        /// <summary>
        /// A cookie no other call in this process returned.
        /// </summary>
        public static int GetUniqueCookie()
        {
            return System.Threading.Interlocked.Increment(ref _cookie);
        }
    }
}
