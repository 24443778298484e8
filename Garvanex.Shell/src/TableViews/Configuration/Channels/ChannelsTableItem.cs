/*
 * Wraps a device channel, or a channel group, as a read-only grid row by copying the channel
 * fields the channels table needs into mostly nullable properties. The channel constructor takes
 * an optional owning device. Host and port are taken from the device only when its config flags
 * include HostPort. Edge-stream fields are taken only when the device's model, looked up in the
 * session's configuration cache, reports substream capability. Zero ids on the channel are treated
 * as "not set" and leave the property null. Clone makes a shallow memberwise copy, so a clone
 * shares the same DeviceChannel instance.
 */
using System;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Data;
using Garvanex.Shell.Helpers;
using CentralServer;
using DevExpress.XtraGrid.Columns;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using System.Diagnostics.Contracts;
using Garvanex.Shell.Views.TableViews.Configuration.Devices;
using Garvanex.Shell.Views.Common;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections.Generic;

namespace Garvanex.Shell.Views.TableViews.Configuration.Channels
{
    public class ChannelsTableItem : ResourceTableItem , ICloneable
    {

        /// <summary>
        /// A group row sets none of the channel properties, so they keep their defaults: null for
        /// nullable values and false for IsAttached and IsReplication.
        /// </summary>
        public ChannelsTableItem(DeviceChannelGroup group) : base(group)
        {
        }

        /// <summary>
        /// The device may be null; then Host, Port and ModelId stay null and the model lookup
        /// further down is skipped.
        /// </summary>
        public ChannelsTableItem(DeviceChannel channel, Device device) : base(channel)
        {
            if (device != null)
            {
                // A device without the HostPort config flag leaves Host and Port null even if the
                // device carries values for them.
                if (device.ConfigFlags.HasFlag(DeviceModelCapabilities.HostPort))
                {
                    Host = device.Host;
                    Port = device.Port;
                }

                ModelId = device.ModelId;
            }

                 // Each id below is copied only when non-zero, so 0 becomes null; for example
                 // ParentId 0 gives DeviceId null and, further down, IsAttached false.
                 if (channel.ParentId != 0)
                 {
                     DeviceId = channel.ParentId;
                 }

                 if (channel.ServerId != 0)
                 {
                     ServerId = channel.ServerId;
                 }

                 if (channel.ReplicationChannelId != 0)
                 {
                     ReplicationSourceId = channel.ReplicationChannelId;
                 }

                 if (channel.DataSourceId != 0)
                 {
                     DataSourceId = channel.DataSourceId;
                 }

                 if (channel.AudioSourceId != 0)
                 {
                     AudioSourceId = channel.AudioSourceId;
                 }

                 if (channel.RecordingGroupId != 0)
                 {
                     RecordingGroupId = channel.RecordingGroupId;
                 }

                 if (channel.SubstreamRecordingGroupId != 0)
                 {
                     SubstreamRecordingGroupId = channel.SubstreamRecordingGroupId;
                 }

                 // Motion detector mode is recorded only for channels that are not replications; a
                 // replicated channel leaves it null.
                 if (channel.ReplicationChannelId == 0)
                 {
                     MotionDetectorMode = channel.MDMode;
                 }

                 // These two storage ids are copied without the zero check applied to the ids
                 // above.
                 MainStorageId = channel.MainStorageId;
                 SubStreamStorageId = channel.SubStreamStorageId;

                 // GetValueOrDefault yields null when the model id is not in the cache, which
                 // skips the edge-stream fields just as a null device does.
                 var model = device == null ? null : Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Configuration).GetValueOrDefault(device.ModelId);
                 if (model != null && model.Capabilities.HasFlag(DeviceModelCapabilities.Substreams))
                 {
                     EdgeStreamStorageId = channel.EdgeStreamStorageId;
                     if (channel.EdgeStreamRecordingGroupId != 0)
                     {
                         EdgeStreamRecordingGroupId = channel.EdgeStreamRecordingGroupId;
                     }

                 }

                 // Any one of the three analytics flags is enough; when none is set,
                 // VideoAnalytics stays null rather than false.
                 if (channel.VideoAnalyticsEnabled.HasAnyFlag(DeviceChannel.VideoAnalyticsFlags.AnalyzeColor | DeviceChannel.VideoAnalyticsFlags.AnalyzeGrayscale | DeviceChannel.VideoAnalyticsFlags.UseHardwareInsighter))
                 {
                     VideoAnalytics = true;
                 }



                 // Format "D" gives the hyphenated 36-character form without braces, which is then
                 // upper-cased.
                 SourceGuid = channel.SourceGuid.ToString("D").ToUpperInvariant();
                 IsEnabled = channel.IsEnabled;
                 // These flags use the same zero tests as ReplicationSourceId and DeviceId, so a
                 // true flag always goes with a non-null id.
                 IsReplication = channel.ReplicationChannelId != 0;
                 DeviceChannel = channel;
                 IsAttached = channel.ParentId != 0;


        }

        public int? AudioSourceId { get; }
        public int? DataSourceId { get; }
        
        /// <summary>
        /// Gives access to DeviceChannel.
        /// </summary>
        public DeviceChannel DeviceChannel { get; }

        /// <summary>
        /// Gives access to the Id of the device that the channel belongs to.
        /// </summary>
        public int? DeviceId { get; }

        /// <summary>
        /// Camera IP Address
        /// </summary>
        public string Host { get; }

        public bool IsAttached { get; }

        public bool? IsEnabled { get; }

        /// <summary>
        /// True if the channel is a replicated channel.
        /// </summary>
        public bool IsReplication { get; }

        public int? MainStorageId { get; }
        public int? EdgeStreamRecordingGroupId { get; }
        public int? EdgeStreamStorageId { get; }
        public int? ModelId { get; }

        public MotionDetectorModes? MotionDetectorMode { get; }

        /// <summary>
        /// Camera IP Port
        /// </summary>
        public int?  Port { get; }
        public int? RecordingGroupId { get; }
        public int? ReplicationSourceId { get; }

        public int? ServerId { get; }

        public string SourceGuid { get; }

        public int? SubstreamRecordingGroupId { get; }

        public int? SubStreamStorageId { get; }

        public bool? VideoAnalytics { get; }

        #region Implementation of ICloneable

        /// <inheritdoc />
        object ICloneable.Clone()
        {
            // The explicit interface member forwards to the typed Clone so that both return the
            // same shallow copy.
            return Clone();
        }


        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public ChannelsTableItem Clone()
        {
            // MemberwiseClone copies field values only, so reference-typed members such as
            // DeviceChannel are shared with the original.
            return (ChannelsTableItem)MemberwiseClone();
        }

        #endregion
    }
}
