using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Network page of the device dialog for models reached by IP: host, port, login name and a
    /// new password. The stored password is never shown; it is written only while IsSetPassword is
    /// on, which is always the case for a new device.
    /// </summary>
    public class NetworkPageDetailViewModel : DeviceCredentialsPageViewModel, ICSObjectPageViewModel
    {
        private string _host;
        private int _port;

        public NetworkPageDetailViewModel()
        {
            AddValidationRule(() => Host, () => this, x => !string.IsNullOrWhiteSpace(x.Host),
                x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
            AddValidationRule(() => Port, () => this, x => ValidationHelpers.IsValidPort(x.Port),
                x => Resources.GenericValidation_Field_NotValidPort_ErrorFormat);
            // Password2 is compared only while the view lets the user enter it twice; the network
            // view asks once and the RTSP import fills both.
            AddPassword2ValidationRule();
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Host
        {
            get => _host;
            set => SetField2(ref _host, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int Port
        {
            get => _port;
            set => SetField2(ref _port, value);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var device = (CentralServer.Device)resource;
            Host = device.Host;
            Port = device.Port;
            LoadCredentials(device);
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var device = (CentralServer.Device)resource;
            device.Host = Host?.Trim();
            device.Port = Port;
            SaveCredentials(device);
        }
    }

    /// <summary>
    /// Login name and new password shared by the network and address pages of the device dialog.
    /// The stored password is never shown; it is written only while IsSetPassword is on, which is
    /// always the case for a new device.
    /// </summary>
    public abstract class DeviceCredentialsPageViewModel : GarvanexPageViewModel
    {
        private string _username;
        private bool _isSetPassword;
        private string _password;
        private string _password2;
        private bool _isNew;

        protected void AddPassword2ValidationRule()
        {
            AddValidationRule(() => Password2, () => this, x => !x.IsSetPassword || x.Password2 == null || x.Password == x.Password2,
                x => Resources.GenericValidation_Field_NotValid_ErrorFormat);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Username
        {
            get => _username;
            set => SetField2(ref _username, value);
        }

        /// <summary>
        /// A new password is to be stored; always on for a new device.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsSetPassword
        {
            get => _isSetPassword;
            set => SetField2(ref _isSetPassword, value || _isNew);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Password
        {
            get => _password;
            set => SetField2(ref _password, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Password2
        {
            get => _password2;
            set => SetField2(ref _password2, value);
        }

        /// <summary>
        /// The device is not stored yet.
        /// </summary>
        public bool IsNew => _isNew;

        protected void LoadCredentials(CentralServer.Device device)
        {
            _isNew = device.IsNew();
            Username = device.LoginName;
            IsSetPassword = _isNew;
            Password = null;
            Password2 = null;
            // Loaded values are the baseline, not user edits.
            ResetChanges();
            UpdateState();
        }

        protected void SaveCredentials(CentralServer.Device device)
        {
            device.LoginName = Username;
            if (IsSetPassword)
            {
                device.Password = Password;
            }
        }
    }
}
