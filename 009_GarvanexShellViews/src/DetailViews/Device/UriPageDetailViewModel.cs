using System;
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
    public class UriPageDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private string _uri;
        private string _username;
        private bool _isSetPassword;
        private string _password;
        private string _password2;
        private bool _isNew;

        public UriPageDetailViewModel()
        {
            AddValidationRule(() => Uri, () => this,
                x => !string.IsNullOrWhiteSpace(x.Uri) && System.Uri.IsWellFormedUriString(x.Uri.Trim(), UriKind.Absolute),
                x => Resources.GenericValidation_Field_NotValid_ErrorFormat);
            AddValidationRule(() => Password2, () => this, x => !x.IsSetPassword || x.Password2 == null || x.Password == x.Password2,
                x => Resources.GenericValidation_Field_NotValid_ErrorFormat);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Uri
        {
            get => _uri;
            set => SetField2(ref _uri, value);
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

        public void Load(ICSObject resource, ObjectResult response)
        {
            var device = (CentralServer.Device)resource;
            _isNew = device.IsNew();
            Uri = device.Host;
            Username = device.LoginName;
            IsSetPassword = _isNew;
            Password = null;
            Password2 = null;
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var device = (CentralServer.Device)resource;
            device.Host = Uri?.Trim();
            device.LoginName = Username;
            if (IsSetPassword)
            {
                device.Password = Password;
            }
        }
    }
}
