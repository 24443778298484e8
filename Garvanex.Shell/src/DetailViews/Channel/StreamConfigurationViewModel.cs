/*
 * Holds the editable encoder settings of one stream together with the list of values a device
 * allows for each setting. Stored settings pass in and out through SetVideoStreamConfiguration and
 * GetVideoStreamConfiguration, which copy the eight tracked properties field for field.
 * SetVideoSourceConfiguration rebuilds the choice lists from the device options, and
 * SetAllowedProfiles narrows the profile list further. The options and the allowed profiles are
 * both kept in fields, so either call can rebuild the profiles using the other's latest value. The
 * lists are BindingLists that are cleared and refilled in place, so the editors bound to them keep
 * the same list instance.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Encoder settings of one stream (main or sub) of an ONVIF channel. A null value keeps the
    /// device's own setting; the choices offered are the device's options once they were read.
    /// </summary>
    public class StreamConfigurationViewModel : ChangeableViewModel
    {
        private string _profile;
        private VideoEncoding? _encoding;
        private Resolution? _resolution;
        private int? _frameRate;
        private int? _bitrate;
        private BitrateMode? _bitrateMode;
        private int? _quality;
        private int? _govLength;
        /// <summary>
        /// The last device options passed in. It stays null until SetVideoSourceConfiguration
        /// receives a non-null value, and IsEditable reads only this field.
        /// </summary>
        private OnvifConfigurationOptions _options;
        /// <summary>
        /// Profile names that the profile list is limited to; null means no limit. It is kept so
        /// that a later options call still applies the limit.
        /// </summary>
        private IList<string> _allowedProfiles;

        public StreamConfigurationViewModel(StreamType streamType)
        {
            StreamType = streamType;
        }

        /// <summary>
        /// The stream this model edits.
        /// </summary>
        public StreamType StreamType { get; }

        [TrackChanges]
        public string Profile
        {
            get => _profile;
            set => SetField2(ref _profile, value);
        }

        [TrackChanges]
        public VideoEncoding? Encoding
        {
            get => _encoding;
            set => SetField2(ref _encoding, value);
        }

        [TrackChanges]
        public Resolution? Resolution
        {
            get => _resolution;
            set => SetField2(ref _resolution, value);
        }

        [TrackChanges]
        public int? FrameRate
        {
            get => _frameRate;
            set => SetField2(ref _frameRate, value);
        }

        [TrackChanges]
        public int? Bitrate
        {
            get => _bitrate;
            set => SetField2(ref _bitrate, value);
        }

        [TrackChanges]
        public BitrateMode? BitrateMode
        {
            get => _bitrateMode;
            set => SetField2(ref _bitrateMode, value);
        }

        [TrackChanges]
        public int? Quality
        {
            get => _quality;
            set => SetField2(ref _quality, value);
        }

        [TrackChanges]
        public int? GovLength
        {
            get => _govLength;
            set => SetField2(ref _govLength, value);
        }

        /// <summary>
        /// Whether the device's options are known; until then nothing can be chosen.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public bool IsEditable => _options != null;

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> Profiles { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> Encodings { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> Resolutions { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> FrameRates { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> Bitrates { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> BitrateModes { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> Qualities { get; } = new BindingList<ILookupEntry>();

        [NotifyPropertyChanged(false)]
        public BindingList<ILookupEntry> GovLengths { get; } = new BindingList<ILookupEntry>();

        /// <summary>
        /// The stored settings of the stream.
        /// </summary>
        public VideoStreamConfiguration GetVideoStreamConfiguration()
        {
            // Every property is copied as it stands, nulls included, so settings left unset stay
            // unset in the stored form. Each call returns a new object, so changing the result
            // does not touch this model.
            return new VideoStreamConfiguration
            {
                Profile = Profile,
                Encoding = Encoding,
                Resolution = Resolution,
                FrameRate = FrameRate,
                Bitrate = Bitrate,
                BitrateMode = BitrateMode,
                Quality = Quality,
                GovLength = GovLength
            };
        }

        /// <summary>
        /// Takes the stored settings of the stream; null leaves the current values.
        /// </summary>
        public void SetVideoStreamConfiguration(VideoStreamConfiguration configuration)
        {
            if (configuration == null)
                return;

            // Each value is assigned even when it is null, so a stored null clears a value chosen
            // earlier in this model.
            Profile = configuration.Profile;
            Encoding = configuration.Encoding;
            Resolution = configuration.Resolution;
            FrameRate = configuration.FrameRate;
            Bitrate = configuration.Bitrate;
            BitrateMode = configuration.BitrateMode;
            Quality = configuration.Quality;
            GovLength = configuration.GovLength;
        }

        /// <summary>
        /// Takes the values the device supports as the choices of each setting.
        /// </summary>
        public void SetVideoSourceConfiguration(OnvifConfigurationOptions options)
        {
            // The options are stored before the lists are filled because FillProfiles reads
            // _options. With null options every Fill gets a null sequence and empties its list,
            // and IsEditable turns false.
            _options = options;
            // Each entry keys on the value cast to the same nullable type as its matching property
            // and shows the value's ToString as text. For example, a frame rate of 25 becomes the
            // key (int?)25 shown as "25".
            Fill(Encodings, options?.Encodings, x => (VideoEncoding?)x, x => x.ToString());
            Fill(Resolutions, options?.Resolutions, x => (Resolution?)x, x => x.ToString());
            Fill(FrameRates, options?.FrameRates, x => (int?)x, x => x.ToString());
            Fill(Bitrates, options?.Bitrates, x => (int?)x, x => x.ToString());
            Fill(BitrateModes, options?.BitrateModes, x => (BitrateMode?)x, x => x.ToString());
            Fill(Qualities, options?.Qualities, x => (int?)x, x => x.ToString());
            Fill(GovLengths, options?.GovLengths, x => (int?)x, x => x.ToString());
            // Profiles are filled last because they combine the new options with _allowedProfiles.
            FillProfiles();
            Update();
        }

        /// <summary>
        /// Limits the profiles offered to the given ones; null offers every profile of the device.
        /// </summary>
        public void SetAllowedProfiles(IList<string> allowedProfiles)
        {
            _allowedProfiles = allowedProfiles;
            // Only the profile list is refilled, since no other list depends on the allowed
            // profiles.
            FillProfiles();
        }

        private void FillProfiles()
        {
            // Missing options or a missing profile list give an empty sequence. Otherwise the
            // device's profiles are kept in their order when they appear in the allowed list. For
            // example, device profiles A, B and C with allowed profiles B and D offer only B; D is
            // dropped because the device does not list it.
            var profiles = (_options?.Profiles ?? new List<string>())
                .Where(x => _allowedProfiles == null || _allowedProfiles.Contains(x));
            Fill(Profiles, profiles, x => x, x => x);
        }

        /// <summary>
        /// Clears the list, then adds one LookupEntry per value in sequence order. A null sequence
        /// leaves the list empty, and duplicate values become duplicate entries.
        /// </summary>
        private static void Fill<T, TKey>(BindingList<ILookupEntry> entries, IEnumerable<T> values, System.Func<T, TKey> key, System.Func<T, string> text)
        {
            entries.Clear();
            foreach (var value in values ?? Enumerable.Empty<T>())
                entries.Add(new LookupEntry<TKey>(key(value), text(value)));
        }
    }
}
