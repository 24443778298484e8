using System;
using CentralServer;
using Garvanex.Data.Local;

namespace Garvanex.Data
{
    /// <summary>
    /// Where a detail dialog was opened from: the object a new item copies (Source/CopyFrom), the
    /// group it is created in, the server it belongs to and the folder it goes into.
    /// </summary>
    public class ResourceContext
    {
        public ICSObject Source { get; set; }

        public IResource CopyFrom { get; set; }

        public IResource ParentGroup { get; set; }

        public Server Server { get; set; }

        public int? FolderId { get; set; }

        /// <summary>
        /// The objects a wizard builds; an object created from this context goes in here, to be
        /// saved with them. Null outside a wizard.
        /// </summary>
        public CsObjectDataSet DataSet { get; set; }

        /// <summary>
        /// The database the created or edited object lives in.
        /// </summary>
        public DatabaseType DatabaseType { get; set; } = DatabaseType.Main;

        /// <summary>
        /// The channel a counter is created for; null when the dialog was not opened from a channel.
        /// </summary>
        public int? DeviceChannelId { get; set; }

        /// <summary>
        /// Whether the created counter counts a zone of the channel's video analytics.
        /// </summary>
        public bool IsZoneCounter { get; set; }

        /// <summary>
        /// The zone's counters in the channel's analytics configuration that the created counter can link to.
        /// </summary>
        public System.Collections.Generic.List<ChannelVcaCounter> ChannelVcaCounters { get; set; }

        /// <summary>
        /// Raised by the create dialog with the object it has just saved.
        /// </summary>
        public event Action<ICSObject> AfterCreate;

        public void RaiseAfterCreate(ICSObject created)
        {
            AfterCreate?.Invoke(created);
        }
    }
}
