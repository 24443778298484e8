using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick the channel whose bookmarks a bookmark escalation rule watches; true
        /// when one was taken, which is then in <paramref name="resourceId"/>.
        /// </summary>
        public static bool SelectResourceIdForBookmarkEscalationRule(ref int resourceId)
        {
            return SelectChannelId(ref resourceId);
        }

        private static bool SelectChannelId(ref int resourceId)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Channel });
            var channels = Globals.CurrentSession.DataReader.GetData<Resource>().Values
                .Where(x => x.Type == ResourceType.Channel)
                .OrderBy(x => x.Title)
                .Cast<IResource>()
                .ToList();

            var currentId = resourceId;
            var channel = channels.FirstOrDefault(x => x.Id == currentId);
            if (!SelectOneResource(ref channel, channels))
            {
                return false;
            }

            resourceId = channel.Id;
            return true;
        }

        /// <summary>
        /// Lets the user pick a channel; true when one was taken, which is then in
        /// <paramref name="channel"/>.
        /// </summary>
        public static bool SelectChannel(ref IResource channel)
        {
            var resourceId = channel?.Id ?? 0;
            if (!SelectChannelId(ref resourceId))
            {
                return false;
            }

            channel = Globals.CurrentSession.DataReader.GetData<Resource>().Values.FirstOrDefault(x => x.Id == resourceId);
            return channel != null;
        }
    }
}
