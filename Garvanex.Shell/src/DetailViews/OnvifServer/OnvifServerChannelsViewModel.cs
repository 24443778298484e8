/*
 * Reads and writes which device channels an ONVIF server publishes. The base class asks for link
 * objects through FillObjectRequest and offers every cached device channel as a candidate. It
 * takes the selected ids from ReadSelectedIds and later passes the added and removed ids to
 * WriteChanges. _channels carries the link objects from the read to the write, so WriteChanges
 * must follow a ReadSelectedIds for the same server.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.OnvifServer
{
    /// <summary>
    /// Channels page of an ONVIF server: the device channels it publishes. Each published channel
    /// is an <see cref="OnvifServerChannel"/> owned by the server (ParentId) naming the channel.
    /// </summary>
    public class OnvifServerChannelsViewModel : ResourceSelectorViewModel
    {
        /// <summary>
        /// The server's link objects as last read. This is the only source of what WriteChanges can
        /// delete.
        /// </summary>
        private readonly List<OnvifServerChannel> _channels = new List<OnvifServerChannel>();

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            request.RequestObjectType(CSObjectTypes.OnvifServerChannel);
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values.Cast<IResource>();
        }

        protected override IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response)
        {
            _channels.Clear();
            // A null response leaves the list empty and yields no selected ids.
            if (response != null)
            {
                // Keeps only links whose ParentId is this server.
                _channels.AddRange(response.GetCsObjects<OnvifServerChannel>().Where(x => x.ParentId == resource.Id));
            }

            return _channels.Select(x => x.ChannelId);
        }

        protected override void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds)
        {
            // Removal deletes link objects matched by ChannelId. If two links name the same
            // channel, both are deleted.
            foreach (var channel in _channels.Where(x => removedIds.Contains(x.ChannelId)))
            {
                request.UpdateRequestObjects.Add(channel.ToDeleteRequestObject());
            }

            foreach (var channelId in addedIds)
            {
                // New links get an id from the session generator and point to this server through
                // ParentId. They are not added to _channels.
                var channel = new OnvifServerChannel
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ParentId = resource.Id,
                    ChannelId = channelId
                };
                request.UpdateRequestObjects.Add(channel.ToUpdateRequestObject());
            }
        }
    }
}
