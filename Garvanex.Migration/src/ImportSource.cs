using System;

namespace Garvanex.Migration
{
    /// <summary>
    /// Marks where an imported object came from: the source server and the object's id there. It
    /// is stored as XML in the placeholder binary data sent ahead of the real content, so the
    /// placeholder can be told apart from other binary data of the same name.
    /// </summary>
    public class ImportSource : IEquatable<ImportSource>
    {
        public string ServerName { get; set; }

        public int SourceId { get; set; }

        public bool Equals(ImportSource other)
        {
            return other != null && string.Equals(ServerName, other.ServerName) && SourceId == other.SourceId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ImportSource);
        }

        public override int GetHashCode()
        {
            return ((ServerName?.GetHashCode() ?? 0) * 397) ^ SourceId;
        }
    }
}
