using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.User
{
    /// <summary>
    /// Details page of a user: title, login name, full name, e-mail, whether the account is
    /// enabled, and a new password. The password is only written when IsSetPassword is on; a new
    /// user always sets one, and both entries must match.
    /// </summary>
    public class UserDetailViewModel : ResourceDetailPageViewModel
    {
        private string _loginName;
        private string _fullName;
        private string _email;
        private bool _enabled;
        private bool _isSetPassword;
        private string _password;
        private string _password2;
        private bool _isNew;

        public UserDetailViewModel()
            : base(false)
        {
            AddValidationRule(() => LoginName, () => this, x => !string.IsNullOrWhiteSpace(x.LoginName),
                x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
            AddValidationRule(() => Email, () => this, x => string.IsNullOrEmpty(x.Email) || ValidationHelpers.IsValidEmail(x.Email),
                x => Resources.GenericValidation_Field_NotValidEmail_ErrorFormat);
            AddValidationRule(() => Password, () => this, x => !x.IsSetPassword || !string.IsNullOrEmpty(x.Password),
                x => Resources.GenericValidation_FieldCannotBeEmpty_ErrorFormat);
            AddValidationRule(() => Password2, () => this, x => !x.IsSetPassword || x.Password == x.Password2,
                x => Resources.GenericValidation_Field_NotValid_ErrorFormat);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string LoginName
        {
            get => _loginName;
            set => SetField2(ref _loginName, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string FullName
        {
            get => _fullName;
            set => SetField2(ref _fullName, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Email
        {
            get => _email;
            set => SetField2(ref _email, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool Enabled
        {
            get => _enabled;
            set => SetField2(ref _enabled, value);
        }

        /// <summary>
        /// A new password is to be stored; always on for a new user.
        /// </summary>
        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsSetPassword
        {
            get => _isSetPassword;
            set => SetField2(ref _isSetPassword, value || _isNew);
        }

        /// <summary>
        /// A new user must get a password, so the switch cannot be turned off for one.
        /// </summary>
        public bool IsSetPasswordEditable => !_isNew;

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Password
        {
            get => _password;
            set => SetField2(ref _password, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Password2
        {
            get => _password2;
            set => SetField2(ref _password2, value);
        }

        protected override void Load(IResource resource, ObjectResult response)
        {
            var user = (CentralServer.User)resource;
            _isNew = user.IsNew();
            LoginName = user.LoginName;
            FullName = user.FullName;
            Email = user.Email;
            Enabled = user.Enabled;
            // The stored password is never shown; the fields start empty.
            IsSetPassword = _isNew;
            Password = null;
            Password2 = null;
            base.Load(resource, response);
        }

        protected override void Save(IResource resource, UpdateRequest request)
        {
            base.Save(resource, request);
            var user = (CentralServer.User)resource;
            user.LoginName = LoginName;
            user.FullName = FullName;
            user.Email = Email;
            user.Enabled = Enabled;
            if (IsSetPassword)
            {
                user.Password = Password;
            }
        }
    }
}
