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
            return SelectOneOf<RecordingProfile>(ref recordingProfile, CSObjectTypes.RecordingProfile);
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
            return SelectOneOf<Server>(ref server, CSObjectTypes.Server);
        }

        /// <summary>
        /// Lets the user pick one of the objects of a kind, read again and ordered by title, after
        /// the <paramref name="first"/> entries.
        /// </summary>
        private static bool SelectOneOf<T>(ref IResource resource, CSObjectTypes objectType, params IResource[] first) where T : IResource
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { objectType });
            var items = Globals.CurrentSession.DataReader.GetData<T>().Values
                .OrderBy(x => x.Title)
                .Cast<IResource>();
            return SelectOneResource(ref resource, first.Concat(items));
        }

        private static bool SelectOneResource(ref IResource resource, IEnumerable<IResource> items)
        {
            return SelectAddableResource(ref resource, Resources.Utils_SelectResource_Caption, Resources.Utils_SelectResource_TableCaption,
                () => items, null);
        }
    }
}
