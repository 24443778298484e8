using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Models
{
    /// <summary>
    /// No validation happens here. A zero or negative limit, or an EnableUploadphoto other than 1
    /// or 0, is stored as given.
    /// </summary>
    public class DraroDexPluginSetting
    {
        // Max of total search results
        public int MaxSearhResult { get; set; }

        // Output log file directory
        public string LogFileDirectory { get; set; }

        // Temporary file directory
        public string TemproraryFileDirectory { get; set; }

        // Log type config
        public int LogTypeConfig { get; set; }

        // Playback display: whole or thumbnail region
        public int PlaybackDisplay { get; set; }

        // Use playback time window feature
        public bool UsePlaybacktimeConfig { get; set; }

        // User attribute feature
        public bool UserAttributesConfig { get; set; }

        // [1 - Yes, 0 - No]
        public int EnableUploadphoto { get; set; }

        // Network Communication Mode
        public int NetworkCommunicationMode { get; set; }

        // Maximum Camera region selected in Detect by image
        public int MaximumCameraRegionSelected { get; set; }

        /// <summary>
        /// The internal setter limits assignment to this assembly. By default, Newtonsoft.Json does
        /// not call non-public setters.
        /// </summary>
        public string AttributesConfigDirectory { get; internal set; }
    }
}
