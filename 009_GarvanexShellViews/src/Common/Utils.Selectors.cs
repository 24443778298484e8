using System.Linq;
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
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.RecordingConfig });
            var configs = Globals.CurrentSession.DataReader.GetData<RecordingConfig>().Values
                .OrderBy(x => x.Title)
                .Cast<IResource>();
            return SelectOneResource(ref recordingConfig, configs);
        }
    }
}
