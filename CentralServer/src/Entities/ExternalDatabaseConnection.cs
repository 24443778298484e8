namespace CentralServer
{
    /// <summary>
    /// A database outside the system the server connects to: its kind, the connection fields as
    /// entered (JSON) and the connection string built from them.
    /// </summary>
    [System.Serializable]
    public class ExternalDatabaseConnection
    {
        public string Title { get; set; }

        public VMSManagedDatabases.Serialization.DatabaseType DatabaseType { get; set; }

        public string ConnectionData { get; set; }

        public string ConnectionString { get; set; }
    }
}
