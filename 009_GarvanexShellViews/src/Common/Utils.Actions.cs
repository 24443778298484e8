using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick a recording profile; true when one was taken, which is then in
        /// <paramref name="recordingProfile"/>.
        /// </summary>
        public static bool SelectRecordingProfile(ref IResource recordingProfile)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.RecordingProfile });
            var profiles = Globals.CurrentSession.DataReader.GetData<RecordingProfile>().Values
                .OrderBy(x => x.Title)
                .Cast<IResource>();
            return SelectOneResource(ref recordingProfile, profiles);
        }

        /// <summary>
        /// Lets the user pick the map a highlight-on-map action works on; the given "all maps"
        /// entry is offered first. True when one was taken, which is then in <paramref name="map"/>.
        /// </summary>
        public static bool SelectMapForHighlighOnMapAction(ref IResource map, IResource allMapsResource)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Map });
            var maps = Globals.CurrentSession.DataReader.GetData<Resource>().Values
                .Where(x => x.Type == ResourceType.Map)
                .OrderBy(x => x.Title)
                .Cast<IResource>();
            return SelectOneResource(ref map, new[] { allMapsResource }.Concat(maps));
        }

        /// <summary>
        /// Lets the user pick one of the servers (no "none" entry) for the object the view model
        /// edits; true when one was taken, which is then in <paramref name="server"/>.
        /// </summary>
        public static bool SelectServerNoNone(this ViewModel viewModel, ref IResource server)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Server });
            var servers = Globals.CurrentSession.DataReader.GetData<Server>().Values
                .OrderBy(x => x.Title)
                .Cast<IResource>();
            return SelectOneResource(ref server, servers);
        }

        private static bool SelectOneResource(ref IResource resource, IEnumerable<IResource> items)
        {
            return SelectAddableResource(ref resource, Resources.Utils_SelectResource_Caption, Resources.Utils_SelectResource_TableCaption,
                () => items, null);
        }
    }
}
