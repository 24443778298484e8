namespace Garvanex.Migration
{
    /// <summary>
    /// What a migration does with its source object on the target server.
    /// </summary>
    public enum MigrationAction
    {
        /// <summary>Not decided yet (before <see cref="IMigration.Initialize"/>).</summary>
        None,
        /// <summary>The source object is sent to the server as a new object.</summary>
        Add,
        /// <summary>The source object is taken as an object the server already holds.</summary>
        Merge,
    }
}
