using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for the dewarping of a channel's fisheye picture: whether it is on and how the
    /// camera is mounted.
    /// </summary>
    public class DewarpConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private bool _isDewarpEnabled;
        private DewarpMounting _mounting;

        /// <summary>
        /// Shown in the page header.
        /// </summary>
        public string Title { get; set; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsDewarpEnabled
        {
            get => _isDewarpEnabled;
            set => SetField2(ref _isDewarpEnabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public DewarpMounting Mounting
        {
            get => _mounting;
            set => SetField2(ref _mounting, value);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;
            IsDewarpEnabled = channel.IsDewarpEnabled;
            Mounting = channel.DewarpMounting;
            // Must follow all setters, so the loaded values are not tracked as user edits.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            channel.IsDewarpEnabled = IsDewarpEnabled;
            channel.DewarpMounting = Mounting;
        }
    }
}
