/*
 * Wraps a RecordingDiskInformation record for display in a grid. Path passes through unchanged,
 * and the megabyte figures are converted into bytes.
 */
using CentralServer;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    public class LocalDirectoryInfo
    {
        private readonly RecordingDiskInformation _info;

        public LocalDirectoryInfo(RecordingDiskInformation info)
        {
            this._info = info;
        }

        #region Properties

        public long FreeSpace
        {
            get
            {
                // Converts megabytes to bytes in 64-bit arithmetic. For example, 500 MB gives 500
                // * 1048576 = 524288000 bytes.
                return this._info.FreeSpaceMB * 1024L * 1024L;
            }
        }

        public string Path
        {
            get
            {
                return this._info.Path;
            }
        }

        public RecordingDiskInformation RecordingDiskInformation
        {
            get
            {
                return this._info;
            }
        }

        public long TotalSpace
        {
            get
            {
                // Uses the same megabyte-to-byte conversion as FreeSpace.
                return this._info.TotalSpaceMB * 1024L * 1024L;
            }
        }
        #endregion
    }
}
