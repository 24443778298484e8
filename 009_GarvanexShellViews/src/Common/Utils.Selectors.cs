using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick a recording configuration; true when one was taken, which is then in
        /// <paramref name="recordingConfig"/>.
        /// </summary>
        public static bool SelectRecordingConfig(ref IResource recordingConfig)
        {
            return SelectOneOf<RecordingConfig>(ref recordingConfig, CSObjectTypes.RecordingConfig);
        }
    }
}
