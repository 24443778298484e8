/*
 * Edit model for an OPC client configuration resource: Load copies the resource fields into
 * bindable properties and clears the change tracking, the user edits them under validation rules,
 * and BeginSave copies them back into the resource to be sent. The owning server is chosen through
 * a selector command that is enabled only for new records. Password handling goes through a
 * PasswordBlock sub-model that writes the password only when one has been set.
 */
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.OpcClientConfig
{
    /// <summary>
    /// Works against the Config database, as passed to the base constructor.
    /// </summary>
    public class OpcClientConfigViewModel : ResourceViewModel<CentralServer.OpcClientConfig>, ITitleProvider
    {
        private string _host;
        private string _progId;

        private CentralServer.OpcClientConfig _resource;
        private string _title;
        private string _username;

        #region Properties

        /// <summary>
        /// Properties marked TrackChanges take part in change detection; Page ties them to the
        /// Details page registered in the constructor.
        /// </summary>
        [TrackChanges, Page(PageViewType.Details)]
        public string Host
        {
            get => _host;
            [UsedImplicitly]
            set => SetProperty2(ref _host, value, nameof(Host));
        }

        /// <summary>
        /// Set in Load from the resource and gates server selection.
        /// </summary>
        [NotifyPropertyChanged(false), TrackChanges]
        public bool IsNew { get; private set; }

        /// <summary>
        /// Compared by structure rather than by reference, since the block is a single object whose
        /// inner values change.
        /// </summary>
        [TrackChanges(TrackChangesDetectionOptions.StructurallyEqual)]
        public PasswordBlockProperty PasswordBlock { get; private set; }

        [TrackChanges, Page(PageViewType.Details)]
        public string ProgId
        {
            get => _progId;
            [UsedImplicitly]
            set => SetProperty2(ref _progId, value, nameof(ProgId));
        }

        [NotifyPropertyChanged(false)] public ICommand SelectServerIdCommand { get; }

        /// <summary>
        /// Has no public setter; it changes only through Load or the server selection command, and
        /// zero means no server chosen.
        /// </summary>
        [TrackChanges, NotifyPropertyChanged(false), Page(PageViewType.Details)]
        public int ServerId { get; private set; }

        [TrackChanges, Page(PageViewType.Details)]
        public string Username
        {
            get => _username;
            [UsedImplicitly]
            set => SetProperty2(ref _username, value, nameof(Username));
        }

        [TrackChanges, Page(PageViewType.Details)]
        public string Title
        {
            get => _title;
            [UsedImplicitly]
            set => SetProperty2(ref _title, value, nameof(Title));
        }

        #endregion // Properties

        #region Ctors

        public OpcClientConfigViewModel()
            : base(CentralServer.DatabaseType.Config)
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));

            PasswordBlock = new PasswordBlockProperty();
            RegisterSubModel(() => PasswordBlock);

            SelectServerIdCommand = new HardCommand(ExecuteSelectServerIdCommand, CanExecuteSelectServerIdCommand);

            // A ServerId of zero fails, so a server has to be selected before saving.
            AddValidationRule(() => ServerId, () => this, x => x.ServerId != 0,
                              x => string.Format(Garvanex.Shell.Properties.Resources
                                                     .GenericValidation_FieldValueIsNotSelected_ErrorFormat),
                              ValidationSeverity.Error);
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
                              x => string.Format(Garvanex.Shell.Properties.Resources
                                                     .GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
            // Host is optional: empty or null passes, and any other value must be a valid host
            // name.
            AddValidationRule(() => Host, () => this,
                              x => string.IsNullOrEmpty(Host) ||
                                   ValidationHelpers.IsValidHostName(x.Host),
                              x => string.Format(Garvanex.Shell.Properties.Resources
                                                     .GenericValidation_Field_NotValidHost_ErrorFormat),
                              ValidationSeverity.Error);
            AddValidationRule(() => ProgId, () => this, x => !string.IsNullOrWhiteSpace(ProgId),
                              x => string.Format(Garvanex.Shell.Properties.Resources
                                                     .GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
        }

        #endregion // Ctors

        #region Public methods

        /// <summary>
        /// The server can be picked only while the record is new; once loaded as an existing record
        /// it is fixed.
        /// </summary>
        public bool CanExecuteSelectServerIdCommand() => IsNew;

        public void ExecuteSelectServerIdCommand()
        {
            // The current id is wrapped in a Resource and passed by reference; ServerId changes
            // only when the selector returns true.
            var resource = new CentralServer.Resource() {Id = ServerId} as IResource;

            if (Utils.SelectServerForDevice(ref resource, true, false))
            {
                ServerId = resource.Id;
                Update();
            }
        }

        #endregion // Public methods

        #region Protected methods

        /// <summary>
        /// Copies the edited values onto the resource; the password is written only when the block
        /// reports it as set, so otherwise the resource's password is left as it was.
        /// </summary>
        protected override void BeginSave(CentralServer.OpcClientConfig resource, UpdateRequest request)
        {
            resource.Title = Title;
            resource.Host = Host;
            resource.User = Username;
            resource.ProgId = ProgId;
            resource.ServerId = ServerId;
            if (Equals(PasswordBlock.IsPasswordSet.Value, true))
                resource.Password = (string) PasswordBlock.Password1.Value;
        }

        protected override CentralServer.OpcClientConfig GetNewItem()
        {
            var newOpcClientConfig = base.GetNewItem();
            // New configurations start enabled.
            newOpcClientConfig.IsEnabled = true;
            return newOpcClientConfig;
        }

        protected override void Load(CentralServer.OpcClientConfig resource, ObjectResult response)
        {
            _resource = resource;

            Title = resource.Title;
            Host = resource.Host;
            Username = resource.User;
            ProgId = resource.ProgId;
            ServerId = resource.ServerId;
            // The password block is reset from the resource's IsPasswordSet flag, since the loaded
            // fields include no password value.
            PasswordBlock.Reset(resource.IsPasswordSet);

            IsNew = _resource.IsNew();

            // Clearing the tracked changes after every field is assigned keeps the loaded values
            // from counting as user edits.
            ResetChanges();
            UpdateState();
        }

        #endregion // Protected methods
    }
}
