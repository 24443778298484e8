/*
 * Edits a resource's title and, when the page is built with icon support, its built-in icon, which
 * is stored as UTF-8 text in a separate ResourceIcon object. FillObjectRequest asks for that icon
 * to be returned with the resource. Load then copies the title and icon id into tracked properties
 * with change tracking reset. Save writes the title back and adds a delete or update request
 * object for the icon when it was cleared or changed. The select-icon command is disabled for
 * system objects.
 */
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using System.Linq;
using System.Text;
using CentralServer;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews
{
    public class ResourceDetailPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
    {
        private bool _hasIcon;
        private string _iconId;
        private IResource _resource;
        private ResourceIcon _resourceIcon;
        private string _title;

        /// <summary>
        /// hasIcon comes from the subclass and HasIcon's setter is private, so this value decides
        /// for the page's lifetime whether icons are requested, loaded and saved.
        /// </summary>
        protected ResourceDetailPageViewModel(bool hasIcon)
        {
            _hasIcon = hasIcon;

            SelectIconCommand = new HardCommand(ExecuteSelectIconCommand, CanExecuteSelectIconCommand);

            // The rule fails when Title is null, empty or only whitespace.
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
               x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string IconId
        {
            get => _iconId;
            set => SetField(ref _iconId, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool HasIcon
        {
            get => _hasIcon;
            private set => SetField(ref _hasIcon, value);
        }

        public ICommand SelectIconCommand { get; }

        [NotifyPropertyChanged(false)]
        public bool IsSystemObject => _resource?.IsSystemObject ?? false;

        public virtual void Save(ICSObject csObject, UpdateRequest request)
        {
            Save((IResource)csObject, request);
        }

        public virtual void Load(ICSObject csObject, ObjectResult response)
        {
            // Updates are suspended and changes reset around the load so that values just read
            // from the server form the unchanged baseline rather than counting as user edits.
            SuspendUpdates();
            Load((IResource)csObject, response);
            ResetChanges();
            ResumeUpdates(true);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Title
        {
            get => _title;
            set => SetField(ref _title, value);
        }

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            if (HasIcon)
            {
                request.RequestObjectType(CSObjectTypes.ResourceIcon);
            }
        }

        protected virtual bool CanExecuteSelectIconCommand()
        {
            return !IsSystemObject;
        }

        protected virtual void Load(IResource resource, ObjectResult response)
        {
            _resource = resource;
            Title = _resource.Title;

            if (HasIcon)
            {
                // Only the first ResourceIcon in the response is used; a null response or no icon
                // leaves both _resourceIcon and IconId null.
                _resourceIcon = response?.GetCsObjects<ResourceIcon>()?.FirstOrDefault();
                IconId = _resourceIcon?.IconData != null ? Encoding.UTF8.GetString(_resourceIcon.IconData) : null;
            }
            else
            {
                // Clearing icon state here means Save never acts on an icon left over from an
                // earlier load.
                _resourceIcon = null;
                IconId = null;
            }

            Update();
        }

        protected virtual void Save(IResource resource, UpdateRequest request)
        {
            resource.Title = Title;

            // True only when an icon was loaded and already exists on the server; together with an
            // empty IconId it means a stored icon was cleared.
            bool originalIconDeleted = (_resourceIcon != null) && !_resourceIcon.IsNew();
            bool iconDeleted = string.IsNullOrEmpty(IconId);

            if (originalIconDeleted && iconDeleted)
            {
                // Example: the loaded icon holds "a" and the user clears IconId, so a delete
                // request is added. An icon that was never saved produces no request when cleared.
                request.UpdateRequestObjects.Add(_resourceIcon.ToDeleteRequestObject());
            }
            else if (!iconDeleted)
            {
                // True when no icon was loaded, it had no data, or its decoded text differs from
                // IconId, and always for a new resource with an icon. Example: loaded "a" and
                // IconId "b" gives true; loaded "a" and IconId "a" on an existing resource adds
                // nothing.
                bool iconIsNew = ((_resourceIcon == null) || (_resourceIcon.IconData == null || Encoding.UTF8.GetString(_resourceIcon.IconData) != IconId))
                                 || (resource.IsNew() && !string.IsNullOrEmpty(IconId));

                if (iconIsNew)
                {
                    // Cloning keeps the existing icon's id and resource link. A brand-new icon
                    // takes a session-generated id and the id of the loaded _resource, not of the
                    // resource parameter.
                    ResourceIcon newIcon = _resourceIcon?.CloneEx() ??
                                           new ResourceIcon
                                           {
                                               Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                                               ResourceId = _resource.Id
                                           };

                    newIcon.IconData = Encoding.UTF8.GetBytes(IconId);

                    request.UpdateRequestObjects.Add(newIcon.ToUpdateRequestObject());
                }
            }
        }

        private void ExecuteSelectIconCommand()
        {
            // The picker edits a copy, so IconId changes only when the selection returns true.
            var iconId = IconId;
            if (Views.Common.Utils.SelectBuiltInIcon(ref iconId))
            {
                IconId = iconId;
                Update();
            }
        }
    }
}
