namespace Garvanex.Migration
{
    using System.Collections.Generic;
    using CentralServer;
    using Garvanex.Data;

    /// <summary>
    /// Class xml migration data.
    /// </summary>
    public class XmlMigrationContext : MigrationContext
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlMigrationContext"/> class.
        /// </summary>
        public XmlMigrationContext(EntitySet serverData) : base(serverData, new List<CSObjectTypes> { CSObjectTypes.Device, CSObjectTypes.Task, CSObjectTypes.DefaultGraphic, CSObjectTypes.SoundFile, CSObjectTypes.VideoFile, CSObjectTypes.FaceList, CSObjectTypes.Firmware })
        {
            // Created after the base constructor so the manager sees the server data and this
            // shorter type list.
            MigrationManager = new MigrationManager(this);
        }
        #endregion
    }
}
