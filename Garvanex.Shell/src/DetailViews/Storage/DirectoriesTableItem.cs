using CentralServer;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// A row of the storage directories table: a directory, the disk it lies on (when the server
    /// reported it) and whether it is still to be created.
    /// </summary>
    public class DirectoriesTableItem : ValidatableGridItem
    {
        public DirectoriesTableItem(StorageDirectoryData directoryData, IValidator validator)
            : base(validator)
        {
            DirectoryData = directoryData;
        }

        public StorageDirectoryData DirectoryData { get; set; }

        public StorageDirectory Directory => DirectoryData?.Directory;

        public bool IsNew { get; set; }

        public RecordingDiskInformation RecordingDiskInfo { get; set; }

        public string Path => Directory?.Path;

        public double QuotaGB => DirectoryData?.QuotaGB ?? 0;

        /// <summary>
        /// Title of the storage the directory belongs to; empty for none.
        /// </summary>
        public string StorageTitle => Directory == null || Directory.StorageId == 0
            ? string.Empty
            : Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.ServerStorage>(Directory.StorageId, DatabaseType.Main)?.Title;

        public EncryptionCipher EncryptionCipher => Directory?.EncryptionCipher ?? EncryptionCipher.Null;

        /// <summary>
        /// Checks the row again against the table's rules, without a change notice (the table
        /// would take one for a change of the row).
        /// </summary>
        public void Validate() => OnUpdating();
    }
}
