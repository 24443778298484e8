using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for a channel's audio: whether it is received and which channel it comes from
    /// (the channel itself, or another channel whose microphone covers the same place).
    /// </summary>
    public class AudioConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private int _audioSourceId;
        private bool _isAudioEnabled;

        public AudioConfigurationViewModel()
        {
            AudioSources = new BindingList<LookupEntry<int>>();
            // A source channel deleted since the channel was stored is no longer offered.
            AddValidationRule(() => AudioSourceId, () => this,
                x => !x.IsAudioEnabled || x.AudioSources.Any(s => s.Key == x.AudioSourceId),
                x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
        }

        /// <summary>
        /// Shown in the page header.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The channel itself (id 0) first, then the other channels by title.
        /// </summary>
        public BindingList<LookupEntry<int>> AudioSources { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsAudioEnabled
        {
            get => _isAudioEnabled;
            set => SetField2(ref _isAudioEnabled, value);
        }

        /// <summary>
        /// 0 takes the audio of the channel itself.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int AudioSourceId
        {
            get => _audioSourceId;
            set => SetField2(ref _audioSourceId, value);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;

            AudioSources.Clear();
            AudioSources.Add(new LookupEntry<int>(0, Resources.AudioConfigurationViewModel_OwnAudio));
            var others = Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values
                .Where(x => x.Id != channel.Id)
                .OrderBy(x => x.Title, UiGlobals.Comparers.DefaultStringComparer);
            foreach (var other in others)
                AudioSources.Add(new LookupEntry<int>(other.Id, other.Title));

            IsAudioEnabled = channel.IsAudioEnabled;
            AudioSourceId = channel.AudioSourceId;
            // Must follow all setters, so the loaded values are not tracked as user edits.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            channel.IsAudioEnabled = IsAudioEnabled;
            channel.AudioSourceId = AudioSourceId;
        }
    }
}
