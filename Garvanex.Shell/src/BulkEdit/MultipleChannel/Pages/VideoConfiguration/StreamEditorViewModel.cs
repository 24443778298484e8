/*
 * Edits the main stream of many channels at once. Load, driven by the parent's Loaded event, reads
 * each channel's ONVIF main stream from its serialized configuration. It keeps in _loaded, per
 * field, the value all channels agree on, and limits the choices to the options every channel's
 * driver reports. Save, driven by Saving, compares the edited values with _loaded and hands only
 * the differing fields to the parent as SaveStreamConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Views.DetailViews.Channel;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.VideoConfiguration
{
    /// <summary>
    /// The main-stream settings of the edited channels that have video settings: a value they all
    /// share is shown, and only the options every one of their devices offers can be chosen. A
    /// changed value is written into all of them.
    /// </summary>
    public class StreamEditorViewModel : StreamConfigurationViewModel
    {
        private readonly MultipleChannelViewModel _parent;
        /// <summary>
        /// The common values shown at the last Load; Save compares against it, so it is rebuilt on
        /// every load.
        /// </summary>
        private VideoStreamConfiguration _loaded = new VideoStreamConfiguration();

        public StreamEditorViewModel(MultipleChannelViewModel parent) : base(StreamType.Mainsteam)
        {
            _parent = parent;
            parent.Loaded += (sender, e) => Load();
            parent.Saving += (sender, e) => Save();
        }

        private void Load()
        {
            // Channels without video configuration are left out of both the shown values and the
            // options.
            var channels = _parent.Channels.Where(x => x.HasVideoConfiguration).Select(x => x.Channel).ToList();
            // A channel lacking the ONVIF element or its main stream counts as an empty
            // configuration, so its default fields take part in the comparison.
            var streams = channels.Select(x => ConfigSerializer.Default.GetElement<OnvifConfiguration>(x.ConfigurationData, DeviceModelFeature.ChannelOnvif)?.MainStreamConfiguration
                                              ?? new VideoStreamConfiguration()).ToList();
            _loaded = new VideoStreamConfiguration
            {
                Profile = Common(streams, x => x.Profile),
                Encoding = Common(streams, x => x.Encoding),
                Resolution = Common(streams, x => x.Resolution),
                FrameRate = Common(streams, x => x.FrameRate),
                Bitrate = Common(streams, x => x.Bitrate),
                BitrateMode = Common(streams, x => x.BitrateMode),
                Quality = Common(streams, x => x.Quality),
                GovLength = Common(streams, x => x.GovLength)
            };
            // With no channels there is nothing to intersect, and Shared would index an empty
            // list, so null is passed instead.
            SetVideoSourceConfiguration(channels.Count == 0 ? null : GetSharedOptions(channels));
            SetVideoStreamConfiguration(_loaded);
            // Reset after showing _loaded, so the shown values are the baseline for IsChanged.
            ResetChanges();
            Update();
        }

        private void Save()
        {
            if (!IsChanged)
                return;

            // A field keeps the edited value only when it differs from _loaded; e.g. a frame rate
            // changed from 25 to 15 stays 15, while an untouched field becomes default.
            var current = GetVideoStreamConfiguration();
            _parent.SaveStreamConfiguration = new VideoStreamConfiguration
            {
                Profile = Changed(current.Profile, _loaded.Profile),
                Encoding = Changed(current.Encoding, _loaded.Encoding),
                Resolution = Changed(current.Resolution, _loaded.Resolution),
                FrameRate = Changed(current.FrameRate, _loaded.FrameRate),
                Bitrate = Changed(current.Bitrate, _loaded.Bitrate),
                BitrateMode = Changed(current.BitrateMode, _loaded.BitrateMode),
                Quality = Changed(current.Quality, _loaded.Quality),
                GovLength = Changed(current.GovLength, _loaded.GovLength)
            };
        }

        /// <summary>
        /// The options the devices of all channels offer, as their drivers report them.
        /// </summary>
        private static OnvifConfigurationOptions GetSharedOptions(IList<DeviceChannel> channels)
        {
            // Channels are grouped by parent device so the definitions are fetched once per
            // device, not once per channel.
            var options = channels.GroupBy(x => x.ParentId).SelectMany(group =>
            {
                var definitions = Globals.CurrentSession.DataManager.Do(x => x.GetDeviceConfigurationDefinitions(group.Key, DeviceConfigurationDefinitions.DefinitionFlags.Channels));
                // A channel with no matching definition or no ONVIF options contributes default
                // options, and null lists in those count as empty below.
                return group.Select(channel => ConfigSerializer.Default.GetElement<OnvifConfigurationOptions>(
                    definitions?.Channels.FirstOrDefault(x => x.ChannelId == channel.Id)?.Configuration, DeviceModelFeature.ChannelOnvif) ?? new OnvifConfigurationOptions());
            }).ToList();

            return new OnvifConfigurationOptions
            {
                Profiles = Shared(options, x => x.Profiles),
                Encodings = Shared(options, x => x.Encodings),
                Resolutions = Shared(options, x => x.Resolutions),
                FrameRates = Shared(options, x => x.FrameRates),
                Bitrates = Shared(options, x => x.Bitrates),
                BitrateModes = Shared(options, x => x.BitrateModes),
                Qualities = Shared(options, x => x.Qualities),
                GovLengths = Shared(options, x => x.GovLengths)
            };
        }

        /// <summary>
        /// Folds Intersect over the channels, starting from the first one's list; e.g. [H264, H265]
        /// and [H264, MJPEG] give [H264]. Intersect also drops duplicates and keeps the first
        /// list's order. Needs at least one entry.
        /// </summary>
        private static List<T> Shared<T>(IList<OnvifConfigurationOptions> options, Func<OnvifConfigurationOptions, List<T>> getValues)
        {
            return options.Skip(1).Aggregate((IEnumerable<T>)getValues(options[0]) ?? Enumerable.Empty<T>(),
                (shared, x) => shared.Intersect(getValues(x) ?? Enumerable.Empty<T>())).ToList();
        }

        /// <summary>
        /// Gives the first value when every stream equals it, else default; e.g. frame rates 25,
        /// 25, 30 give default.
        /// </summary>
        private static T Common<T>(IList<VideoStreamConfiguration> streams, Func<VideoStreamConfiguration, T> getValue)
        {
            if (streams.Count == 0)
                return default;

            var first = getValue(streams[0]);
            return streams.Skip(1).All(x => EqualityComparer<T>.Default.Equals(getValue(x), first)) ? first : default;
        }

        /// <summary>
        /// Equal values give default, so the parent receives only the fields the user changed.
        /// </summary>
        private static T Changed<T>(T current, T loaded)
        {
            return EqualityComparer<T>.Default.Equals(current, loaded) ? default : current;
        }
    }
}
