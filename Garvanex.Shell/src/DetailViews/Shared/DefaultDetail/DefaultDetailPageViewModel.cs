using System.Linq.Expressions;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail
{
    /// <summary>
    /// Very basic ViewModel for a ResourceView,
    /// only containing a field for title editing.
    /// This is a generic view,
    /// that can be used for every resource,
    /// where we don't want to include
    /// element specific controls.
    /// </summary>
    public class DefaultDetailPageViewModel<T> : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider where T : IResource
    {
        private ICSObject? _resource;

        [TrackChanges]
        private string _title;

        public DefaultDetailPageViewModel()
        {
            // Blank or whitespace-only titles fail validation.
            AddValidationRule(
                () => Title,
                () => this,
                x => !string.IsNullOrWhiteSpace(x.Title),
                x => Resources.DefaultDetailPageViewModel_TitleField_Error
            );
        }

        public string Title
        {
            get => _title;
            [UsedImplicitly]
            set => SetProperty2(ref _title, value, nameof(Title));
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            _resource = resource;

            // The cast throws if the loaded object is not a T.
            var element = (T) _resource;

            // Writing the field directly skips SetProperty2, so loading raises no change
            // notification; ResetChanges then marks the loaded title as unchanged.
            _title = element.Title;
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var element = (T) resource;

            element.Title = _title;
        }
    }
}
