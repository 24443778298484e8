/*
 * Builds one read-only row of the channel monitoring table from a channel, its server status, its
 * channel status and the loaded entity set. All work happens in the constructor. It copies
 * identifiers and stream figures, works out video-lost durations, collects warnings, filters them
 * through the per-object ignore list, and raises the row status through UpdateStatus from the base
 * class. Warnings are first gathered in AllWarnings. Only those that pass the showWarnings flag
 * and the ignore list move to ActiveWarnings, which then decide the Warning status and the
 * Information text. Every setter is private, so nothing changes after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Data;

namespace Garvanex.Shell.Views.TableViews.Monitoring.Channels
{
    public class ChannelsResourceTableItem : MonitoringResourceTableItem
    {
        /// <summary>
        /// serverStatus, channelStatus and ignoredWarnings may be null and each is handled below.
        /// data is only read when the channel has a non-zero parent id.
        /// </summary>
        public ChannelsResourceTableItem(DeviceChannel channel, ServerStatus serverStatus, ChannelStatus channelStatus, EntitySet data,
            bool showWarnings, Dictionary<CsId, WarningType[]> ignoredWarnings) : base(channel)
        {
            AllWarnings = new List<Warning>();
            ActiveWarnings = new List<Warning>();
            DeviceChannel = channel;
            SeverStatus = serverStatus;
            ChannelStatus = channelStatus;

            // Without a server status, the server id falls back to the one stored on the channel.
            ServerId = serverStatus != null ? serverStatus.ResourceId : channel.ServerId;

            // DeviceId stays null unless a server status is present, even when the channel has a
            // parent.
            if (serverStatus != null) DeviceId = channel.ParentId;

            // The raw status time goes through FromAODate, becomes null if invalid or zero, and is
            // then converted by FromServerToUiTime. Without a server status, StatusTime stays
            // null.
            if (serverStatus != null)
                StatusTime = ConversionHelpers.FromServerToUiTime((ConversionHelpers.FromAODate(serverStatus.StatusTime).ConvertToNullIfInvalidOrZero()));

            // MinValue remains when there is no channel status or the channel is a replication.
            // Otherwise the branches below replace it with Zero, a measured duration, or MaxValue.
            VideoLostDuration = TimeSpan.MinValue;
            VideoLostDurationString = null;

            Device device = null;

            // ParentId 0 means the channel has no device (see IsAttached), so no lookup is made
            // and ModelId, Host and Port stay null.
            if (channel.ParentId != 0 && data.TryGetItem<Device>(channel.ParentId, out device))
            {
                ModelId = device.ModelId;
                // Host and Port are only filled for devices whose configuration flags mark them as
                // network devices.
                if (device.ConfigFlags.HasFlag(DeviceModelCapabilities.IsNetworkDevice))
                {
                    Host = device.Host;
                    Port = device.Port;
                }
            }

            // Replication channels leave MotionDetectorMode null.
            if (channel.ReplicationChannelId == 0)
                MotionDetectorMode = channel.MDMode;

            MainStorageId = channel.MainStorageId;

            SubStreamStorageId = channel.SubStreamStorageId;

            // device is null when the channel is unattached or its parent is missing from data,
            // and model is then null too.
            var model = device == null ? null : Globals.CurrentSession.DataReader.GetCachedDataDirect<DeviceModelWrapper>().GetValueOrDefault(device.ModelId);

            // EdgeStreamStorageId stays null unless the device model supports edge streaming.
            if (model != null && model.Capabilities.HasFlag(DeviceModelCapabilities.SupportsEdgeStreaming))
            {
                EdgeStreamStorageId = channel.EdgeStreamStorageId;
            }

            if (channelStatus != null)
            {
                // If it's a replication channel then a number of statuses will refer to the parent and shouldn't be shown
                if (channel.ReplicationChannelId == 0)
                {
                    IsVideoLost = channelStatus.IsVideoLost;
                    // Main stream video follows three cases. Video present with a server status
                    // gives a zero duration. Lost video with a valid loss time gives a measured
                    // duration and Critical status. Every other case, including having no server
                    // status, shows the no-video text with MaxValue and also makes the row
                    // Critical.
                    if (!channelStatus.IsVideoLost && serverStatus != null)
                    {
                        VideoLostDuration = TimeSpan.Zero;
                        VideoLostDurationString = null;
                    }
                    else if (channelStatus.IsVideoLost && serverStatus != null && !ConversionHelpers.FromAODate(channelStatus.VideoLostTime).IsInvalidOrZero())
                    {
                        // For example, a loss recorded 150 seconds before the server status time
                        // gives a duration of 150 seconds, which is then formatted by the shared
                        // timespan formatter.
                        VideoLostDuration = (ConversionHelpers.FromAODate(serverStatus.StatusTime) -
                                             ConversionHelpers.FromAODate(channelStatus.VideoLostTime));
                        VideoLostDurationString = VideoLostDuration.FormatWith(Globals.Formatters.TimespanFormatter);
                        UpdateStatus(TableItemStatus.Critical);
                    }
                    else
                    {
                        VideoLostDuration = TimeSpan.MaxValue;
                        VideoLostDurationString = Resources.ChannelsTableItem_Duration_No_video;
                        UpdateStatus(TableItemStatus.Critical);
                    }

                    // Sub-stream video loss uses the same three cases, but instead of making the
                    // row Critical it adds a SubstreamNoVideo warning.
                    if (!channelStatus.IsSubstreamVideoLost && serverStatus != null)
                    {
                        SubStreamVideoLostDuration = TimeSpan.Zero;
                        SubStreamVideoLostDurationString = null;
                    }
                    else if (channelStatus.IsSubstreamVideoLost && serverStatus != null && !ConversionHelpers.FromAODate(channelStatus.SubstreamVideoLostTime).IsInvalidOrZero())
                    {
                        SubStreamVideoLostDuration = (ConversionHelpers.FromAODate(serverStatus.StatusTime) -
                                                      ConversionHelpers.FromAODate(channelStatus.SubstreamVideoLostTime));
                        SubStreamVideoLostDurationString = SubStreamVideoLostDuration.FormatWith(Globals.Formatters.TimespanFormatter);
                        AllWarnings.Add(new Warning(WarningType.SubstreamNoVideo, null));
                    }
                    else
                    {
                        SubStreamVideoLostDuration = TimeSpan.MaxValue;
                        SubStreamVideoLostDurationString = Resources.ChannelsTableItem_Duration_No_video;
                        AllWarnings.Add(new Warning(WarningType.SubstreamNoVideo, null));
                    }
                }

                // A non-zero configuration update result fills Information with its text and with
                // the code formatted by the hex formatter. A zero result leaves Information null
                // at this point.
                if (channelStatus.ConfigurationUpdateResult != 0)
                {
                    Information = string.Format(Resources.DevicesTableItem_Not_connected_Format, channelStatus.ConfigurationUpdateResultText,
                        channelStatus.ConfigurationUpdateResult.FormatWith(Globals.Formatters.HexFormatter));
                }

                // Raises the status to at least Success, or Error on a non-zero configuration
                // result; UpdateStatus is expected to keep the more severe of the current and new
                // status.
                UpdateStatus(channelStatus.ConfigurationUpdateResult == 0 ? TableItemStatus.Success : TableItemStatus.Error);

                // calculate recording status
                RecordingStatus = channelStatus.RecordingStreamStatuses.Any(x => x.Value.RecordingStatus != RecordingStreamTypes.None) ? Resources.ChannelsTableItem_Activated : Resources.ChannelsTableItem_Not_activated;
                // Takes the first stream error, in the dictionary's enumeration order, that
                // converts to a value; the result is null when none do.
                RecordingError = channelStatus.RecordingStreamStatuses.Values.Select(x => x.RecordingError.ConvertToNullableResult()).FirstOrDefault(x => x.HasValue);

                // Integer division drops the remainder, so 2500999 becomes 2500.
                StreamBitrate = channelStatus.MainStreamBitrate/1000;
                StreamFps = channelStatus.MainStreamFps;
                MainStreamVideoResolution = channelStatus.MainStreamVideoResolution;
                MainStreamCodec = channelStatus.MainStreamCodec;

                SubstreamBitrate = channelStatus.SubStreamBitrate/1000;
                SubstreamFps = channelStatus.SubStreamFps;
                SubStreamVideoResolution = channelStatus.SubStreamVideoResolution;
                SubstreamCodec = channelStatus.SubstreamCodec;

                Availability = channelStatus.SliMainStreamVideoOnline;

                MainStreamGopSize = channelStatus.MainStreamGopSize;
                SubStreamGopSize = channelStatus.SubStreamGopSize;
                // A negative cache size leaves FrameCacheSize null. Otherwise the kilobyte count
                // is multiplied by 1024 in long arithmetic, so 2048 gives 2097152.
                if (channelStatus.CacheSizeKb >= 0)
                    FrameCacheSize = channelStatus.CacheSizeKb * 1024L;
                MainStreamJitterMs = channelStatus.MainStreamJitterMs;
                SubStreamJitterMs = channelStatus.SubStreamJitterMs;

                IsAudioReceived = channelStatus.IsAudioReceived;

                // GOP size divided by frame rate gives the GOP length in seconds, and a length
                // above 3 adds GopTooLong. For example, 100 frames at 25 fps is 4 seconds and
                // warns, while 50 at 25 fps is 2 seconds and does not. The 0.01 guard skips
                // channels that report no frame rate.
                if (Math.Abs(channelStatus.MainStreamFps) > 0.01 && channelStatus.MainStreamGopSize / channelStatus.MainStreamFps > 3)
                    AllWarnings.Add(new Warning(WarningType.GopTooLong, null));

                // Picks the notification with the latest Time, or null when the history is empty.
                ChannelNotification =
                    channelStatus.NotificationHistory.OrderByDescending(x => x.Time).FirstOrDefault();

                // When showWarnings is false, no warning becomes active, so this step never sets
                // Warning status and the warnings stay only in AllWarnings.
                if (showWarnings)
                {
                    if (ignoredWarnings != null)
                    {
                        // The ignore list is keyed by this row object's CsId. A WarningType.All
                        // entry suppresses every warning for that object, and any other entry
                        // suppresses only its own type.
                        var ignored = ignoredWarnings.GetValueOrDefault(CsObject.GetCsId());
                        if (ignored != null)
                        {
                            var ignore = new HashSet<WarningType>(ignored);
                            if (!ignore.Contains(WarningType.All))
                                foreach (var warning in AllWarnings.Where(warning => !ignore.Contains(warning.Type)))
                                    ActiveWarnings.Add(warning);
                        }
                        else
                        {
                            foreach (var warning in AllWarnings)
                                ActiveWarnings.Add(warning);
                        }
                    }
                    else
                    {
                        foreach (Warning warning in AllWarnings)
                            ActiveWarnings.Add(warning);
                    }

                    if (ActiveWarnings.Any())
                        UpdateStatus(TableItemStatus.Warning);
                }

                // When the status ends as Warning, any configuration message and the active
                // warning texts are joined with "; " into Information.
                if (Status == TableItemStatus.Warning)
                {
                    var list = new List<string>();
                    if (Information != null)
                        list.Add(Information);
                    list.AddRange(ActiveWarnings.Select(activeWarning => activeWarning.Text));
                    Information = String.Join("; ", list);
                    return;
                }
            }
            else if (channel.Enabled)
            {
                // Without a channel status, an enabled attached channel becomes Unknown, an
                // enabled unattached one keeps its current status, and a disabled one becomes
                // Disabled.
                if (channel.ParentId != 0)
                    UpdateStatus(TableItemStatus.Unknown);
            }
            else
            {
                UpdateStatus(TableItemStatus.Disabled);
            }
        }

        public double? Availability { get; private set; }

        public ChannelNotification ChannelNotification { get; private set; }

        public ChannelStatus ChannelStatus { get; private set; }

        public DeviceChannel DeviceChannel { get; private set; }

        public int? DeviceId { get; private set; }

        public int? EdgeStreamStorageId { get; private set; }

        public long? FrameCacheSize { get; private set; }

        public string Host { get; private set; }

        public string Information { get; private set; }

        public bool IsAttached
        {
            get { return DeviceChannel.ParentId != 0; }
        }

        public bool? IsAudioReceived { get; private set; }

        /// <summary>
        /// Also checks ItemType, so only device channel rows can count as replications.
        /// </summary>
        public bool IsReplication
        {
            get { return ItemType == ResourceType.DeviceChannel && DeviceChannel.ReplicationChannelId != 0; }
        }

        public bool IsVideoLost { get; private set; }

        public int? MainStorageId { get; private set; }

        public ImageCodec? MainStreamCodec { get; private set; }

        public int? MainStreamGopSize { get; private set; }

        public int? MainStreamJitterMs { get; private set; }

        public Size? MainStreamVideoResolution { get; private set; }

        public int? ModelId { get; private set; }

        public MotionDetectorModes? MotionDetectorMode { get; private set; }

        public int? Port { get; private set; }

        public int? RecordingError { get; private set; }

        public string RecordingStatus { get; private set; }

        public int ServerId { get; private set; }

        public ServerStatus SeverStatus { get; private set; }

        public DateTime? StatusTime { get; private set; }

        public int? StreamBitrate { get; private set; }

        public double? StreamFps { get; private set; }

        public int? SubstreamBitrate { get; private set; }

        public ImageCodec? SubstreamCodec { get; private set; }

        public double? SubstreamFps { get; private set; }

        public int? SubStreamGopSize { get; private set; }

        public int? SubStreamJitterMs { get; private set; }

        public int? SubStreamStorageId { get; private set; }

        public TimeSpan SubStreamVideoLostDuration { get; private set; }

        public string SubStreamVideoLostDurationString { get; private set; }

        public Size? SubStreamVideoResolution { get; private set; }

        public TimeSpan VideoLostDuration { get; private set; }

        public string VideoLostDurationString { get; private set; }

        private List<Warning> ActiveWarnings { get; set; }

        private List<Warning> AllWarnings { get; set; }
    }
}
