namespace Garvanex.Migration
{
    using System.Collections.Generic;
    using CentralServer;
    using Garvanex.Data;

    /// <summary>
    /// One import into the connected server: the kinds of objects it moves (in the order they are
    /// sent), what the server holds, the planned migrations and the manager that runs them.
    /// </summary>
    public abstract class MigrationContext
    {
        private UpdateObjects _updateObjects;

        protected MigrationContext(EntitySet serverData, List<CSObjectTypes> csObjectTypes)
        {
            ServerData = serverData;
            ObjectTypes = csObjectTypes;
            ResourceNamingStrategy = new ResourceNamingStrategy();
            IdGenerator = new IdGenerator();
            MigrationData = new MigrationData(this);
        }

        public MigrationManager MigrationManager { get; protected set; }

        public MigrationData MigrationData { get; }

        /// <summary>
        /// The session of the target server.
        /// </summary>
        public Session Session { get; set; }

        /// <summary>
        /// What the target server holds of the context's kinds (see <see cref="MigrationManager.FillServerData"/>).
        /// </summary>
        public EntitySet ServerData { get; }

        /// <summary>
        /// The kinds of objects the import moves, in the order they are sent. (Not named after
        /// the enum, so that the derived contexts can name its members.)
        /// </summary>
        public List<CSObjectTypes> ObjectTypes { get; }

        public ResourceNamingStrategy ResourceNamingStrategy { get; }

        /// <summary>
        /// Temporary ids of the objects to be created.
        /// </summary>
        public IdGenerator IdGenerator { get; }

        /// <summary>
        /// Sends the migration's changes; by default through the session, which brings its cache
        /// up to date.
        /// </summary>
        public UpdateObjects UpdateObjects
        {
            get { return _updateObjects ?? (request => Session.DataWriter.Persist(request, DatabaseType.Main)); }
            set { _updateObjects = value; }
        }

        public void Fill(ISourceDataProvider provider)
        {
            MigrationManager.Fill(provider);
        }

        public void Inititalize()
        {
            MigrationManager.Inititalize();
        }

        public void SelectAll()
        {
            foreach (var migration in MigrationData.GetMigrations())
            {
                migration.IsSelected = true;
            }
        }
    }
}
