/*
 * Holds the editable state of a shared channel and converts it to and from the SharedChannel
 * resource. Load(resource, response) only stores the resource. The parameterless Load then copies
 * its type, source id and the config for that type into tracked fields and resets change tracking,
 * so the two calls must come in that order. Save writes the fields back, building one RTMP config
 * and passing it to the setter chosen by the sharing type. Validation rules on SourceChannelId,
 * Url and Username feed the view's error display, and SelectChannelCommand picks the source
 * channel for new items.
 */
namespace Garvanex.Shell.Views.DetailViews.SharedChannel
{
    using System;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Bindings.Commands;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Infrastructure.Validation;
    using CentralServer;
    using Garvanex.Shell.Helpers;
    using Garvanex.Shell.Properties;
    using Garvanex.Shell.Views.Common;
    using Garvanex.Views;

    [View(typeof(SharedChannelDetailPageView))]
    public class SharedChannelDetailViewModel : PageViewModel, ISaveLoadUpdateRequest, ITitleProvider
    {
        private SharedChannelViewModel _parent;
        [TrackChanges] private string _password;
        private SharedChannel _resource;
        [TrackChanges] private SharedChannelTypes _sharedChannelType;
        [TrackChanges] private string _url;
        [TrackChanges] private bool _useAudio;
        [TrackChanges] private bool _useAuthentication;
        [TrackChanges] private string _username;
        [TrackChanges] private bool _useSubstream;

        public SharedChannelDetailViewModel(SharedChannelViewModel parent)
        {
            this._parent = parent;
            SelectChannelCommand = new HardCommand(ExecuteSelectChannelCommand, CanExecuteSelectChannelCommand);
            // A source channel id of 0 means nothing has been selected and is reported as a
            // critical error.
            this.AddValidationRule(() => SourceChannelId, () => this, x => x.SourceChannelId != 0, x => string.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat), ValidationSeverity.Critical);
            this.AddValidationRule(() => Url, () => this,
                x => !string.IsNullOrWhiteSpace(x.Url),
                x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Critical);
            // Username is required only when authentication applies to the current type and is
            // also turned on; otherwise the rule passes even when the name is empty.
            this.AddValidationRule(() => Username, () => this,
                x => !IsAuthenticationApplicable || !x.UseAuthentication || !string.IsNullOrWhiteSpace(x.Username),
                x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Critical);
            // IsNew is registered as an extra change indicator alongside the tracked fields.
            this.RegisterGetIsChangedDelegate(() => this.IsNew);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int SourceChannelId { get; private set; }

        public SharedChannelTypes SharedChannelType
        {
            get { return _sharedChannelType; }
            set { SetProperty2(ref _sharedChannelType, value, nameof(SharedChannelType)); }
        }

        public ICommand SelectChannelCommand { get; private set; }

        [NotifyPropertyChanged(false)]
        public bool IsNew { get; private set; }

        [NotifyPropertyChanged(false)]
        public bool IsAuthenticationApplicable => this._sharedChannelType switch
        {
            _ => false
        };
        public bool UseSubstream
        {
            get { return _useSubstream; }
            set { SetProperty2(ref _useSubstream, value, nameof(UseSubstream)); }
        }

        public bool UseAudio
        {
            get { return _useAudio; }
            set { SetProperty2(ref _useAudio, value, nameof(UseAudio)); }
        }
        public bool UseAuthentication
        {
            get { return _useAuthentication; }
            set { SetProperty2(ref _useAuthentication, value, nameof(UseAuthentication)); }
        }

        public string Username
        {
            get { return _username; }
            set { SetProperty2(ref _username, value, nameof(Username)); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty2(ref _password, value, nameof(Password)); }
        }

        public string Url
        {
            get { return _url; }
            set { SetProperty2(ref _url, value, nameof(Url)); }
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // Only stores the resource; the parameterless Load override reads it, so this call
            // must come first.
            _resource = (SharedChannel)resource;
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var r = (SharedChannel)resource;

            r.SourceId = SourceChannelId;
            r.UseSubstream = _useSubstream;
            // Credentials are copied only when IsAuthenticationApplicable and UseAuthentication
            // both hold; otherwise they are sent as null, so values still kept in the fields are
            // not saved.
            var rtmpConfig = new GenericRtmpConfig
            {
                EnableAudio = _useAudio,
                Url = _url,
                UserName =
                    IsAuthenticationApplicable && UseAuthentication
                        ? _username
                        : null,
                Password =
                    IsAuthenticationApplicable && UseAuthentication ? _password : null
            };
            // The same config object goes to the setter for the selected type; any other value,
            // including None, throws.
            switch (this._sharedChannelType)
            {
                case SharedChannelTypes.YouTube:
                    r.SetYoutubeConfig(rtmpConfig);
                    break;
                case SharedChannelTypes.Wowza:
                    r.SetWowzaConfig(rtmpConfig);
                    break;
                case SharedChannelTypes.Generic:
                    r.SetGenericRtmpConfig(rtmpConfig);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public string Title => SourceChannelId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter);

        /// <summary>
        /// The channel can be picked only for a new item; an existing shared channel keeps its
        /// source.
        /// </summary>
        private bool CanExecuteSelectChannelCommand() => IsNew;

        /// <summary>
        /// Passes the current id to the selection dialog by ref and adopts the returned id only
        /// when the dialog reports success; Update runs either way.
        /// </summary>
        private void ExecuteSelectChannelCommand()
        {
            IResource device = new Resource { Id = SourceChannelId };
            if (Views.Common.Utils.SelectChannel(ref device))
                SourceChannelId = device.Id;
            Update();
        }

        public override void Load()
        {
            // A negative id marks an item not yet saved, for example Id -1 gives IsNew true and
            // enables channel selection.
            IsNew = this._resource.Id < 0;
            // Backing fields are assigned directly here so no property setters run during loading.
            this._sharedChannelType = this._resource.Type;
            this.SourceChannelId = this._resource.SourceId;
            this._useSubstream = this._resource.UseSubstream;
            GenericRtmpConfig activeConfig;
            switch (this._sharedChannelType)
            {
                // None is shown as Generic with an empty config, because the lookup offers no None
                // entry.
                case SharedChannelTypes.None:
                    //When None setted, it must be Generic Rtmp type on GUI interface.
                    this._sharedChannelType = SharedChannelTypes.Generic;
                    activeConfig = new GenericRtmpConfig();
                    break;
                case SharedChannelTypes.YouTube:
                    activeConfig = this._resource.GetConfigAsYoutube();
                    break;
                case SharedChannelTypes.Wowza:
                    activeConfig = this._resource.GetConfigAsWowza();
                    break;
                case SharedChannelTypes.Generic:
                    activeConfig = this._resource.GetConfigAsGenericRtmp();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            this._url = activeConfig.Url;
            this._useAudio = activeConfig.EnableAudio;
            // Authentication counts as on when the stored user name is non-empty: null or "" gives
            // false, "abc" gives true.
            this._useAuthentication = !string.IsNullOrEmpty(activeConfig.UserName);
            this._username = activeConfig.UserName;
            this._password = activeConfig.Password;
            // Clears tracked changes so the values just loaded become the baseline, then refreshes
            // state.
            ResetChanges();
            this.UpdateState();
        }
    }
}
