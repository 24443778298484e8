/*
 * Edits the title of one loaded object through a view model typed to T, which Load and Save both
 * cast the object to, so any other object type throws. Load caches the object, copies its title
 * into the backing field, starts change tracking and sets IsEditable from the system-object flag.
 * Save writes the edited title into the object it is given.
 */
using Garvanex.Infrastructure.Validation;
using System.Linq.Expressions;
using Garvanex.Infrastructure.Annotations;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews
{
    public class IcsObjectGroupDetailPageViewModel<T> : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider where T : IResource
    {
        private ICSObject _resource;
        private string _title;

        public IcsObjectGroupDetailPageViewModel()
        {
            // Marks Title invalid, with the localized error text, when it is null, empty or only
            // whitespace.
            AddValidationRule(
                () => Title,
                () => this,
                x => !string.IsNullOrWhiteSpace(x.Title),
                x => Properties.Resources.ResourceGroupDetailPageViewModel_TitleField_Error);
        }

        public bool IsEditable { get; protected set; }

        public string Title
        {
            get { return _title; }
            [UsedImplicitly] set { SetProperty2(ref _title, value, "Title"); }
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            _resource = resource;

            var r = (T)_resource;
            _title = r.Title;
            // Writing the field, not the property, keeps loading out of SetProperty2; tracking
            // then starts from the loaded title.
            TrackChanges(() => _title);

            IsEditable = !r.IsSystemObject;
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            // The dialog saves a copy of the loaded object, so the title goes into the object passed here.
            var r = (T)resource;
            r.Title = _title;
        }
    }
}
