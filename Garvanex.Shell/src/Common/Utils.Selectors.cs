using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick a recording configuration, or none (id 0); true when one was taken,
        /// which is then in <paramref name="recordingConfig"/>.
        /// </summary>
        public static bool SelectRecordingConfig(ref IResource recordingConfig)
        {
            return SelectOneOf<RecordingConfig>(ref recordingConfig, CSObjectTypes.RecordingConfig,
                new DefaultResource(CSObjectTypes.RecordingConfig, ResourceType.Component, Resources.None));
        }
    }
}
