using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Page of the device dialog for models reached by an address (URL): the address, the login
    /// name and a new password. The address is kept in the device's Host. The stored password is
    /// never shown; it is written only while IsSetPassword is on, which is always the case for a
    /// new device.
    /// </summary>
    public class UriPageDetailViewModel : DeviceCredentialsPageViewModel, ICSObjectPageViewModel
    {
        private string _uri;

        public UriPageDetailViewModel()
        {
            AddValidationRule(() => Uri, () => this,
                x => !string.IsNullOrWhiteSpace(x.Uri),
                x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
            AddPassword2ValidationRule();
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Uri
        {
            get => _uri;
            set => SetField2(ref _uri, value);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var device = (CentralServer.Device)resource;
            Uri = device.Host;
            LoadCredentials(device);
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var device = (CentralServer.Device)resource;
            device.Host = Uri?.Trim();
            SaveCredentials(device);
        }
    }
}
