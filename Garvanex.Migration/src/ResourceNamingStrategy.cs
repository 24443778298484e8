namespace Garvanex.Migration
{
    /// <summary>
    /// Names of the objects a migration creates; the import marks what it sends with the title of
    /// the source server.
    /// </summary>
    public class ResourceNamingStrategy
    {
        /// <summary>
        /// Title of the source server, null when the source names none.
        /// </summary>
        public string ServerName { get; set; }
    }
}
