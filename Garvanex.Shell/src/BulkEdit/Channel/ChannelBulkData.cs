
namespace Garvanex.Shell.Views.BulkEdit.Channel
{
    /// <summary>
    /// Data model used in Camera section of Bulk Edit editor.
    /// </summary>
    public class ChannelBulkData
    {
        /// <summary>
        /// Gets or sets server ID for DDL.
        /// </summary>
        public int? ServerId { get; set; }

        /// <summary>
        /// Gets or sets organinzation ID for archives DDL.
        /// </summary>
        public int? OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets id of recording group which is used for main stream.
        /// </summary>
        public int? RecordingGroupId { get; set; }

        /// <summary>
        /// Gets or sets storage which is used for long term archiving.
        /// </summary>
        public int? MainStorageId { get; set; }

        /// <summary>
        /// Gets or sets id of recording group which is used for sub-stream.
        /// </summary>
        public int? SubstreamRecordingGroupId { get; set; }

        /// <summary>
        /// Gets or sets storage which is used for long term archiving of sub-stream.
        /// </summary>
        public int? SubStreamStorageId { get; set; }

        /// <summary>
        /// Gets or sets id of recording group which is used for edge stream.
        /// </summary>
        public int? EdgeStreamRecordingGroupId { get; set; }

        /// <summary>
        /// Gets or sets id of storage which is used for edge stream.
        /// </summary>
        public int? EdgeStreamStorageId { get; set; }

        /// <summary>
        /// Gets or sets a Video Lost Time value, s.
        /// </summary>
        public int? VideoLostTime { get; set; }

        /// <summary>
        /// Gets or sets motion detection mode.
        /// </summary>
        public CentralServer.MotionDetectorModes? MDMode { get; set; }

        /// <summary>
        /// Gets or sets motion detection update mode.
        /// </summary>
        public MotionDetectorUpdateMode? MDModeUpdate { get; set; }

        /// <summary>
        /// Gets or sets minimal motion frame inteval, ms.
        /// </summary>
        public int? MDMinimalFrameInterval { get; set; }

        /// <summary>
        /// Gets or sets motion detection sensitivity, %.
        /// </summary>
        public int? MDSensitivity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether motion detect from low resolution
        /// stream.
        /// </summary>
        public bool? MDUseLowResolutionStream { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether motion detection is changed.
        /// </summary>
        public bool IsMotionDetectionChanged { get; set; }

        /// <summary>
        /// Gets or sets aggregated camera capabilities.
        /// </summary>
        public CentralServer.DeviceModelCapabilities SameCapabilities { get; set; }

        /// <summary>
        /// Gets or sets total camera capabilities.
        /// </summary>
        /// <remarks>
        /// Used for determining if user have changed capabilities.
        /// </remarks>
        public CentralServer.DeviceModelCapabilities Capabilities { get; set; }

        /// <summary>
        /// Gets or sets cameras count.
        /// </summary>
        public int Count { get; set; }
    }
}
